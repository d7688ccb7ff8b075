namespace CyveNex.WebServices
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.Xml.Serialization.XmlRootAttribute(ElementName="IntUserLogin", Namespace="http://www.talvefen.com/")]
	public partial class IntUserLoginRequest
	{
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=0)]
		public string Username;
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=1)]
		public string EncryptedPassword;
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=2)]
		public string DeviceId;
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=3)]
		public bool ForceLogin;
		public IntUserLoginRequest() {
		}
		public IntUserLoginRequest(string Username, string EncryptedPassword, string DeviceId, bool ForceLogin) {
			this.Username = Username;
			this.EncryptedPassword = EncryptedPassword;
			this.DeviceId = DeviceId;
			this.ForceLogin = ForceLogin;
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.Xml.Serialization.XmlRootAttribute(ElementName="IntUserLoginResponse", Namespace="http://www.talvefen.com/")]
	public partial class IntUserLoginResponse
	{
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=0)]
		public bool Result;
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=1)]
		public int ErrorCode;
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=2)]
		public string Message;
		public IntUserLoginResponse() {
		}
		public IntUserLoginResponse(bool Result, int ErrorCode, string Message) {
			this.Result = Result;
			this.ErrorCode = ErrorCode;
			this.Message = Message;
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.Xml.Serialization.XmlRootAttribute(ElementName="IntUserLogout", Namespace="http://www.talvefen.com/")]
	public partial class IntUserLogoutRequest
	{
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=0)]
		public string Username;
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=1)]
		public string EncryptedPassword;
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=2)]
		public string DeviceId;
		public IntUserLogoutRequest() {
		}
		public IntUserLogoutRequest(string Username, string EncryptedPassword, string DeviceId) {
			this.Username = Username;
			this.EncryptedPassword = EncryptedPassword;
			this.DeviceId = DeviceId;
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.Xml.Serialization.XmlRootAttribute(ElementName="IntUserLogoutResponse", Namespace="http://www.talvefen.com/")]
	public partial class IntUserLogoutResponse
	{
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=0)]
		public bool Result;
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=1)]
		public int ErrorCode;
		public IntUserLogoutResponse() {
		}
		public IntUserLogoutResponse(bool Result, int ErrorCode) {
			this.Result = Result;
			this.ErrorCode = ErrorCode;
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.Xml.Serialization.XmlRootAttribute(ElementName="IntGetSurveysAvailable", Namespace="http://www.talvefen.com/")]
	public partial class IntGetSurveysAvailableRequest
	{
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=0)]
		public string Username;
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=1)]
		public string EncryptedPassword;
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=2)]
		public string DeviceId;
		public IntGetSurveysAvailableRequest() {
		}
		public IntGetSurveysAvailableRequest(string Username, string EncryptedPassword, string DeviceId) {
			this.Username = Username;
			this.EncryptedPassword = EncryptedPassword;
			this.DeviceId = DeviceId;
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.Xml.Serialization.XmlRootAttribute(ElementName="GetCapabilities", Namespace="http://www.talvefen.com/")]
	public partial class GetCapabilitiesRequest
	{
		public GetCapabilitiesRequest() {
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.Xml.Serialization.XmlRootAttribute(ElementName="IntGetSurveysAvailableResponse", Namespace="http://www.talvefen.com/")]
	public partial class IntGetSurveysAvailableResponse
	{
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=0)]
		public int ErrorCode;
		[System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
		[System.Xml.Serialization.XmlArrayAttribute(Namespace="http://www.talvefen.com/", Order=1)]
		public NetCFSvcUtility_75207029.SurveyInfo[] filedetails;

		public IntGetSurveysAvailableResponse() {}
		public IntGetSurveysAvailableResponse(int ErrorCode, NetCFSvcUtility_75207029.SurveyInfo[] filedetails) {
			this.ErrorCode = ErrorCode;
			this.filedetails = filedetails;
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.Xml.Serialization.XmlRootAttribute(ElementName="GetCapabilitiesResponse", Namespace="http://www.talvefen.com/")]
	public partial class GetCapabilitiesResponse
	{
		[System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
		[System.Xml.Serialization.XmlArrayAttribute(Namespace="http://www.talvefen.com/", Order=0)]
		public ServerCapability[] capabilities;
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=1)]
		public int ErrorCode;

		public GetCapabilitiesResponse() {}
		public GetCapabilitiesResponse(ServerCapability[] capabilities, int ErrorCode) {
			this.ErrorCode = ErrorCode;
			this.capabilities = capabilities;
		}
	}
}

namespace CyveNex.WebServices
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.Xml.Serialization.XmlRootAttribute(ElementName="IntUploadResults", Namespace="http://www.talvefen.com/")]
	public partial class IntUploadResultsRequest
	{
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=0)]
		public string Username;
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=1)]
		public string EncryptedPassword;
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=2)]
		public string DeviceId;
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=3)]
		public string Folder;
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=4)]
		public int WebHostVersion;
		[System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary", Namespace="http://www.talvefen.com/", Order=5)]
		public byte[] data;
		public IntUploadResultsRequest() {
		}
		public IntUploadResultsRequest(string Username, string EncryptedPassword, string DeviceId, string Folder, int WebHostVersion, byte[] data) {
			this.Username = Username;
			this.EncryptedPassword = EncryptedPassword;
			this.DeviceId = DeviceId;
			this.Folder = Folder;
			this.WebHostVersion = WebHostVersion;
			this.data = data;
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.Xml.Serialization.XmlRootAttribute(ElementName="IntUploadResultsResponse", Namespace="http://www.talvefen.com/")]
	public partial class IntUploadResultsResponse
	{
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=0)]
		public bool Result;
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=1)]
		public int ErrorCode;
		public IntUploadResultsResponse() {
		}
		public IntUploadResultsResponse(bool Result, int ErrorCode) {
			this.Result = Result;
			this.ErrorCode = ErrorCode;
		}
	}
}

namespace CyveNex.WebServices
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.Xml.Serialization.XmlRootAttribute(ElementName="IntUploadResultsWithMetaData", Namespace="http://www.talvefen.com/")]
	public partial class IntUploadResultsWithMetaDataRequest
	{
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=0)]
		public string Username;
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=1)]
		public string EncryptedPassword;
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=2)]
		public string UploadId;
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=3)]
		public string DeviceId;
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=4)]
		public string Folder;
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=5)]
		public int WebHostVersion;
		[System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary", Namespace="http://www.talvefen.com/", Order=6)]
		public byte[] data;
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=7)]
		public string MetaData;
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=8)]
		public int chunk;
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=9)]
		public int numchunks;
		public IntUploadResultsWithMetaDataRequest() {
		}
		public IntUploadResultsWithMetaDataRequest(string Username, string EncryptedPassword, string UploadId, string DeviceId, string Folder, int WebHostVersion, byte[] data, string MetaData, int chunk, int numchunks) {
			this.Username = Username;
			this.EncryptedPassword = EncryptedPassword;
			this.UploadId = UploadId;
			this.DeviceId = DeviceId;
			this.Folder = Folder;
			this.WebHostVersion = WebHostVersion;
			this.data = data;
			this.MetaData = MetaData;
			this.chunk = chunk;
			this.numchunks = numchunks;
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.Xml.Serialization.XmlRootAttribute(ElementName="IntUploadResultsWithMetaDataResponse", Namespace="http://www.talvefen.com/")]
	public partial class IntUploadResultsWithMetaDataResponse
	{
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=0)]
		public bool Result;
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=1)]
		public int ErrorCode;
		public IntUploadResultsWithMetaDataResponse() {
		}
		public IntUploadResultsWithMetaDataResponse(bool Result, int ErrorCode) {
			this.Result = Result;
			this.ErrorCode = ErrorCode;
		}
	}
}

namespace CyveNex.WebServices
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.Xml.Serialization.XmlRootAttribute(ElementName="GetSurveysAvailable", Namespace="http://www.talvefen.com/")]
	public partial class GetSurveysAvailableRequest
	{
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=0)]
		public string PDAuser;
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=1)]
		public string Username;
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=2)]
		public string Password;
		public GetSurveysAvailableRequest() {
		}
		public GetSurveysAvailableRequest(string PDAuser, string Username, string Password) {
			this.PDAuser = PDAuser;
			this.Username = Username;
			this.Password = Password;
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.Xml.Serialization.XmlRootAttribute(ElementName="GetSurveysAvailableResponse", Namespace="http://www.talvefen.com/")]
	public partial class GetSurveysAvailableResponse
	{
		[System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
		[System.Xml.Serialization.XmlArrayAttribute(Namespace="http://www.talvefen.com/", Order=0)]
		public NetCFSvcUtility_75207029.ServiceFileDetails[] GetSurveysAvailableResult;
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=1)]
		public bool LoginSuccess;

		public GetSurveysAvailableResponse() {}
		public GetSurveysAvailableResponse(NetCFSvcUtility_75207029.ServiceFileDetails[] GetSurveysAvailableResult, bool LoginSuccess) {
			this.GetSurveysAvailableResult = GetSurveysAvailableResult;
			this.LoginSuccess = LoginSuccess;
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.Xml.Serialization.XmlRootAttribute(ElementName="GetSurveysAvailable2", Namespace="http://www.talvefen.com/")]
	public partial class GetSurveysAvailable2Request
	{
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=0)]
		public string PDAuser;
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=1)]
		public string Username;
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=2)]
		public string Password;
		public GetSurveysAvailable2Request() {
		}
		public GetSurveysAvailable2Request(string PDAuser, string Username, string Password) {
			this.PDAuser = PDAuser;
			this.Username = Username;
			this.Password = Password;
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.Xml.Serialization.XmlRootAttribute(ElementName="GetSurveysAvailable2Response", Namespace="http://www.talvefen.com/")]
	public partial class GetSurveysAvailable2Response
	{
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=0)]
		public int GetSurveysAvailable2Result;
		[System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
		[System.Xml.Serialization.XmlArrayAttribute(Namespace="http://www.talvefen.com/", Order=1)]
		public NetCFSvcUtility_75207029.NewServiceFileDetails[] filedetails;

		public GetSurveysAvailable2Response() {}
		public GetSurveysAvailable2Response(int GetSurveysAvailable2Result, NetCFSvcUtility_75207029.NewServiceFileDetails[] filedetails) {
			this.GetSurveysAvailable2Result = GetSurveysAvailable2Result;
			this.filedetails = filedetails;
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.Xml.Serialization.XmlRootAttribute(ElementName="GetSurveysAvailableType", Namespace="http://www.talvefen.com/")]
	public partial class GetSurveysAvailableTypeRequest
	{
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=0)]
		public string PDAuser;
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=1)]
		public string Username;
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=2)]
		public string Password;
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=3)]
		public int SurveyType;
		public GetSurveysAvailableTypeRequest() {
		}
		public GetSurveysAvailableTypeRequest(string PDAuser, string Username, string Password, int SurveyType) {
			this.PDAuser = PDAuser;
			this.Username = Username;
			this.Password = Password;
			this.SurveyType = SurveyType;
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.Xml.Serialization.XmlRootAttribute(ElementName="GetSurveysAvailableTypeResponse", Namespace="http://www.talvefen.com/")]
	public partial class GetSurveysAvailableTypeResponse
	{
		[System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
		[System.Xml.Serialization.XmlArrayAttribute(Namespace="http://www.talvefen.com/", Order=0)]
		public NetCFSvcUtility_75207029.ServiceFileDetails[] GetSurveysAvailableTypeResult;
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=1)]
		public bool LoginSuccess;

		public GetSurveysAvailableTypeResponse() {}
		public GetSurveysAvailableTypeResponse(NetCFSvcUtility_75207029.ServiceFileDetails[] GetSurveysAvailableTypeResult, bool LoginSuccess) {
			this.GetSurveysAvailableTypeResult = GetSurveysAvailableTypeResult;
			this.LoginSuccess = LoginSuccess;
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.Xml.Serialization.XmlRootAttribute(ElementName="GetSurveysAvailableType2", Namespace="http://www.talvefen.com/")]
	public partial class GetSurveysAvailableType2Request
	{
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=0)]
		public string PDAuser;
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=1)]
		public string Username;
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=2)]
		public string Password;
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=3)]
		public int SurveyType;
		public GetSurveysAvailableType2Request() {
		}
		public GetSurveysAvailableType2Request(string PDAuser, string Username, string Password, int SurveyType) {
			this.PDAuser = PDAuser;
			this.Username = Username;
			this.Password = Password;
			this.SurveyType = SurveyType;
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.Xml.Serialization.XmlRootAttribute(ElementName="GetSurveysAvailableType2Response", Namespace="http://www.talvefen.com/")]
	public partial class GetSurveysAvailableType2Response
	{
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.talvefen.com/", Order=0)]
		public int GetSurveysAvailableType2Result;
		[System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
		[System.Xml.Serialization.XmlArrayAttribute(Namespace="http://www.talvefen.com/", Order=1)]
		public NetCFSvcUtility_75207029.NewServiceFileDetails[] filedetails;

		public GetSurveysAvailableType2Response() {}
		public GetSurveysAvailableType2Response(int GetSurveysAvailableType2Result, NetCFSvcUtility_75207029.NewServiceFileDetails[] filedetails) {
			this.GetSurveysAvailableType2Result = GetSurveysAvailableType2Result;
			this.filedetails = filedetails;
		}
	}
}
