namespace Meridian.SnapWebservices {
    using System.Xml.Serialization;
    using System;
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="GetSurvey", Namespace="http://www.surveyhost.example/")]
    public partial class GetSurveyRequest
    {
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=0)]
        public string PDAuser;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=1)]
        public string Username;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=2)]
        public string Password;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=3)]
        public string Folder;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=4)]
        public string ZipName;
        
        public GetSurveyRequest() {
        }
        
        public GetSurveyRequest(string PDAuser, string Username, string Password, string Folder, string ZipName) {
            this.PDAuser = PDAuser;
            this.Username = Username;
            this.Password = Password;
            this.Folder = Folder;
            this.ZipName = ZipName;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="GetSurveyResponse", Namespace="http://www.surveyhost.example/")]
    public partial class GetSurveyResponse
    {
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary", Namespace="http://www.surveyhost.example/", Order=0)]
        public byte[] GetSurveyResult;

        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=1)]
        public bool LoginSuccess;
        
        public GetSurveyResponse() {
        }
        
        public GetSurveyResponse(byte[] GetSurveyResult, bool LoginSuccess) {
            this.GetSurveyResult = GetSurveyResult;
            this.LoginSuccess = LoginSuccess;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="GetSurvey2", Namespace="http://www.surveyhost.example/")]
    public partial class GetSurvey2Request
    {
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=0)]
        public string PDAuser;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=1)]
        public string Username;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=2)]
        public string Password;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=3)]
        public string Folder;
        
        public GetSurvey2Request() {
        }
        
        public GetSurvey2Request(string PDAuser, string Username, string Password, string Folder) {
            this.PDAuser = PDAuser;
            this.Username = Username;
            this.Password = Password;
            this.Folder = Folder;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="GetSurvey2Response", Namespace="http://www.surveyhost.example/")]
    public partial class GetSurvey2Response
    {
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=0)]
        public int GetSurvey2Result;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary", Namespace="http://www.surveyhost.example/", Order=1)]
        public byte[] bfile;
        
        public GetSurvey2Response() {
        }
        
        public GetSurvey2Response(int GetSurvey2Result, byte[] bfile) {
            this.GetSurvey2Result = GetSurvey2Result;
            this.bfile = bfile;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="GetSurveySection", Namespace="http://www.surveyhost.example/")]
    public partial class GetSurveySectionRequest
    {
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=0)]
        public string PDAuser;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=1)]
        public string Username;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=2)]
        public string Password;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=3)]
        public string Folder;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=4)]
        public string ZipName;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=5)]
        public string Version;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=6)]
        public int Start;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=7)]
        public int Length;
        
        public GetSurveySectionRequest() {
        }
        
        public GetSurveySectionRequest(string PDAuser, string Username, string Password, string Folder, string ZipName, string Version, int Start, int Length) {
            this.PDAuser = PDAuser;
            this.Username = Username;
            this.Password = Password;
            this.Folder = Folder;
            this.ZipName = ZipName;
            this.Version = Version;
            this.Start = Start;
            this.Length = Length;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="GetSurveySectionResponse", Namespace="http://www.surveyhost.example/")]
    public partial class GetSurveySectionResponse
    {
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary", Namespace="http://www.surveyhost.example/", Order=0)]
        public byte[] GetSurveySectionResult;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=1)]
        public bool LoginSuccess;
        
        public GetSurveySectionResponse() {
        }
        
        public GetSurveySectionResponse(byte[] GetSurveySectionResult, bool LoginSuccess) {
            this.GetSurveySectionResult = GetSurveySectionResult;
            this.LoginSuccess = LoginSuccess;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="GetSurveySection2", Namespace="http://www.surveyhost.example/")]
    public partial class GetSurveySection2Request
    {
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=0)]
        public string PDAuser;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=1)]
        public string Username;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=2)]
        public string Password;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=3)]
        public string Folder;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=4)]
        public string Version;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=5)]
        public int Start;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=6)]
        public int Length;
        
        public GetSurveySection2Request() {
        }
        
        public GetSurveySection2Request(string PDAuser, string Username, string Password, string Folder, string Version, int Start, int Length) {
            this.PDAuser = PDAuser;
            this.Username = Username;
            this.Password = Password;
            this.Folder = Folder;
            this.Version = Version;
            this.Start = Start;
            this.Length = Length;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="GetSurveySection2Response", Namespace="http://www.surveyhost.example/")]
    public partial class GetSurveySection2Response
    {
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=0)]
        public int GetSurveySection2Result;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary", Namespace="http://www.surveyhost.example/", Order=1)]
        public byte[] bfile;
        
        public GetSurveySection2Response() {
        }
        
        public GetSurveySection2Response(int GetSurveySection2Result, byte[] bfile) {
            this.GetSurveySection2Result = GetSurveySection2Result;
            this.bfile = bfile;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="UploadResults", Namespace="http://www.surveyhost.example/")]
    public partial class UploadResultsRequest
    {
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=0)]
        public string PDAuser;

        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=1)]
        public string Username;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=2)]
        public string Password;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=3)]
        public string Folder;

        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=4)]
        public string ZipName;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary", Namespace="http://www.surveyhost.example/", Order=5)]
        public byte[] contents;
        
        public UploadResultsRequest() {
        }
        
        public UploadResultsRequest(string PDAuser, string Username, string Password, string Folder, string ZipName, byte[] contents) {
            this.PDAuser = PDAuser;
            this.Username = Username;
            this.Password = Password;
            this.Folder = Folder;
            this.ZipName = ZipName;
            this.contents = contents;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="UploadResultsResponse", Namespace="http://www.surveyhost.example/")]
    public partial class UploadResultsResponse
    {
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=0)]
        public bool UploadResultsResult;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=1)]
        public bool LoginSuccess;
        
        public UploadResultsResponse() {
        }
        
        public UploadResultsResponse(bool UploadResultsResult, bool LoginSuccess) {
            this.UploadResultsResult = UploadResultsResult;
            this.LoginSuccess = LoginSuccess;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="UploadResultsDeviceId2", Namespace="http://www.surveyhost.example/")]
    public partial class UploadResultsDeviceId2Request
    {
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=0)]
        public string PDAuser;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=1)]
        public string Username;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=2)]
        public string Password;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=3)]
        public string DeviceId;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=4)]
        public string Folder;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary", Namespace="http://www.surveyhost.example/", Order=5)]
        public byte[] contents;
        
        public UploadResultsDeviceId2Request() {
        }
        
        public UploadResultsDeviceId2Request(string PDAuser, string Username, string Password, string DeviceId, string Folder, byte[] contents) {
            this.PDAuser = PDAuser;
            this.Username = Username;
            this.Password = Password;
            this.DeviceId = DeviceId;
            this.Folder = Folder;
            this.contents = contents;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="UploadResultsDeviceId2Response", Namespace="http://www.surveyhost.example/")]
    public partial class UploadResultsDeviceId2Response
    {
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=0)]
        public int UploadResultsDeviceId2Result;
        
        public UploadResultsDeviceId2Response() {
        }
        
        public UploadResultsDeviceId2Response(int UploadResultsDeviceId2Result) {
            this.UploadResultsDeviceId2Result = UploadResultsDeviceId2Result;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="UploadAttachIt", Namespace="http://www.surveyhost.example/")]
    public partial class UploadAttachItRequest
    {
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=0)]
        public string PDAuser;

        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=1)]
        public string Username;

        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=2)]
        public string Password;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=3)]
        public string DeviceId;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=4)]
        public string Folder;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=5)]
        public string SurveyId;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=6)]
        public int nType;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary", Namespace="http://www.surveyhost.example/", Order=7)]
        public byte[] contents;
        
        public UploadAttachItRequest() {
        }
        
        public UploadAttachItRequest(string PDAuser, string Username, string Password, string DeviceId, string Folder, string SurveyId, int nType, byte[] contents) {
            this.PDAuser = PDAuser;
            this.Username = Username;
            this.Password = Password;
            this.DeviceId = DeviceId;
            this.Folder = Folder;
            this.SurveyId = SurveyId;
            this.nType = nType;
            this.contents = contents;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="UploadAttachItResponse", Namespace="http://www.surveyhost.example/")]
    public partial class UploadAttachItResponse
    {
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=0)]
        public int UploadAttachItResult;
        
        public UploadAttachItResponse() {
        }
        
        public UploadAttachItResponse(int UploadAttachItResult) {
            this.UploadAttachItResult = UploadAttachItResult;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="GetEncryptionKey", Namespace="http://www.surveyhost.example/")]
    public partial class GetEncryptionKeyRequest
    {
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=0)]
        public string PDAuser;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=1)]
        public string Username;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=2)]
        public string Password;
        
        public GetEncryptionKeyRequest() {
        }
        
        public GetEncryptionKeyRequest(string PDAuser, string Username, string Password) {
            this.PDAuser = PDAuser;
            this.Username = Username;
            this.Password = Password;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="GetEncryptionKeyResponse", Namespace="http://www.surveyhost.example/")]
    public partial class GetEncryptionKeyResponse
    {
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=0)]
        public int GetEncryptionKeyResult;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=1)]
        public string Serial;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=2)]
        public string PublicKey;
        
        public GetEncryptionKeyResponse() {
        }
        
        public GetEncryptionKeyResponse(int GetEncryptionKeyResult, string Serial, string PublicKey) {
            this.Serial = Serial;
            this.PublicKey = PublicKey;
            this.GetEncryptionKeyResult = GetEncryptionKeyResult;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="IntGetEncryptionKey", Namespace="http://www.surveyhost.example/")]
    public partial class IntGetEncryptionKeyRequest
    {
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=0)]
        public string Username;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=1)]
        public string EncryptedPassword;
        
        public IntGetEncryptionKeyRequest() {
        }
        
        public IntGetEncryptionKeyRequest(string Username, string EncryptedPassword) {
            this.Username = Username;
            this.EncryptedPassword = EncryptedPassword;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="IntGetEncryptionKeyResponse", Namespace="http://www.surveyhost.example/")]
    public partial class IntGetEncryptionKeyResponse
    {
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=0)]
        public int IntGetEncryptionKeyResult;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=1)]
        public string Serial;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=2)]
        public string PublicKey;
        
        public IntGetEncryptionKeyResponse() {
        }
        
        public IntGetEncryptionKeyResponse(int IntGetEncryptionKeyResult, string Serial, string PublicKey) {
            this.Serial = Serial;
            this.PublicKey = PublicKey;
            this.IntGetEncryptionKeyResult = IntGetEncryptionKeyResult;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="IntGetSurvey", Namespace="http://www.surveyhost.example/")]
    public partial class IntGetSurveyRequest
    {
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=0)]
        public string Username;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=1)]
        public string Password;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=2)]
        public string Folder;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=3)]
        public string ServerPath;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=4)]
        public string ZipName;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=5)]
        public int WebHostVersion;
        
        public IntGetSurveyRequest() {
        }
        
        public IntGetSurveyRequest(string Username, string Password, string Folder, string ServerPath, string ZipName, int WebHostVersion) {
            this.Username = Username;
            this.Password = Password;
            this.Folder = Folder;
            this.ServerPath = ServerPath;
            this.ZipName = ZipName;
            this.WebHostVersion = WebHostVersion;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="IntGetSurveyResponse", Namespace="http://www.surveyhost.example/")]
    public partial class IntGetSurveyResponse
    {
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=0)]
        public int IntGetSurveyResult;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary", Namespace="http://www.surveyhost.example/", Order=1)]
        public byte[] bfile;
        
        public IntGetSurveyResponse() {
        }
        
        public IntGetSurveyResponse(int IntGetSurveyResult, byte[] bfile) {
            this.IntGetSurveyResult = IntGetSurveyResult;
            this.bfile = bfile;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="IntGetSurveySection", Namespace="http://www.surveyhost.example/")]
    public partial class IntGetSurveySectionRequest
    {
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=0)]
        public string Username;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=1)]
        public string Password;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=2)]
        public string Folder;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=3)]
        public string ServerPath;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=4)]
        public string ZipName;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=5)]
        public int WebHostVersion;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=6)]
        public string Version;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=7)]
        public int Start;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=8)]
        public int Length;
        
        public IntGetSurveySectionRequest() {
        }
        
        public IntGetSurveySectionRequest(string Username, string Password, string Folder, string ServerPath, string ZipName, int WebHostVersion, string Version, int Start, int Length) {
            this.Username = Username;
            this.Password = Password;
            this.Folder = Folder;
            this.ServerPath = ServerPath;
            this.ZipName = ZipName;
            this.WebHostVersion = WebHostVersion;
            this.Version = Version;
            this.Start = Start;
            this.Length = Length;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="IntGetSurveySectionResponse", Namespace="http://www.surveyhost.example/")]
    public partial class IntGetSurveySectionResponse
    {
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=0)]
        public int IntGetSurveySectionResult;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary", Namespace="http://www.surveyhost.example/", Order=1)]
        public byte[] bfile;
        
        public IntGetSurveySectionResponse() {
        }
        
        public IntGetSurveySectionResponse(int IntGetSurveySectionResult, byte[] bfile) {
            this.IntGetSurveySectionResult = IntGetSurveySectionResult;
            this.bfile = bfile;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="ResultsFileDelete", Namespace="http://www.surveyhost.example/")]
    public partial class ResultsFileDeleteRequest
    {
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=0)]
        public System.Guid uploadGuid;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=1)]
        public string DeviceId;
        
        public ResultsFileDeleteRequest() {
        }
        
        public ResultsFileDeleteRequest(System.Guid uploadGuid, string DeviceId) {
            this.uploadGuid = uploadGuid;
            this.DeviceId = DeviceId;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="IntGetMissingResultSections", Namespace="http://www.surveyhost.example/")]
    public partial class IntGetMissingResultSectionsRequest
    {
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=0)]
        public string Folder;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=1)]
        public string ResponseId;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=2)]
        public int filesize;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=3)]
        public int SectionsCount;
        
        public IntGetMissingResultSectionsRequest() {
        }
        
        public IntGetMissingResultSectionsRequest(string Folder, string ResponseId, int filesize, int SectionsCount) {
            this.Folder = Folder;
            this.ResponseId = ResponseId;
            this.filesize = filesize;
            this.SectionsCount = SectionsCount;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("NetCFSvcUtil", "4.0.0.0")]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="IntGetMissingResultSectionsResponse", Namespace="http://www.surveyhost.example/")]
    public partial class IntGetMissingResultSectionsResponse {
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=0)]
        public bool IntGetMissingResultSectionsResult;
        
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        [System.Xml.Serialization.XmlArrayAttribute(Namespace="http://www.surveyhost.example/", Order=1)]
        public int[] MissingSections;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.surveyhost.example/", Order=2)]
        public int ErrorCode;
        
        public IntGetMissingResultSectionsResponse() {
        }
        
        public IntGetMissingResultSectionsResponse(bool Result, int[] MissingSections, int ErrorCode) {
            this.IntGetMissingResultSectionsResult = Result;
            this.MissingSections = MissingSections;
            this.ErrorCode = ErrorCode;
        }
        
        public IntGetMissingResultSectionsResponse(bool Result, int[] MissingSections) {
            this.IntGetMissingResultSectionsResult = Result;
            this.MissingSections = MissingSections;
        }
    }
}
