using System.CodeDom.Compiler;
using System.Web.Services;
using System.Web.Services.Protocols;
using System;
using System.Xml.Serialization;
using NetCFSvcUtility_75207029;

namespace SymeMex.RalteRix {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1087.0")]
    public delegate void ValidateUserCompletedEventHandler(object sender, ValidateUserCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1087.0")]
    public delegate void ChangePasswordCompletedEventHandler(object sender, ChangePasswordCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1087.0")]
    public delegate void GetUserInfoCompletedEventHandler(object sender, GetUserInfoCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1087.0")]
    public delegate void PasswordChangedCompletedEventHandler(object sender, PasswordChangedCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1087.0")]
    public delegate void GetApplicationPathCompletedEventHandler(object sender, GetApplicationPathCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1087.0")]
    public delegate void GetStreamServicePathCompletedEventHandler(object sender, GetStreamServicePathCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1087.0")]
    public delegate void GetSyncServicePathCompletedEventHandler(object sender, GetSyncServicePathCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1087.0")]
    public delegate void GetDataServicePathCompletedEventHandler(object sender, GetDataServicePathCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1087.0")]
    public delegate void GetPasswordHelpTextCompletedEventHandler(object sender, GetPasswordHelpTextCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1087.0")]
    public delegate void CreateUserCompletedEventHandler(object sender, CreateUserCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1087.0")]
    public delegate void DeleteUserCompletedEventHandler(object sender, DeleteUserCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1087.0")]
    public delegate void SetPasswordCompletedEventHandler(object sender, SetPasswordCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1087.0")]
    public delegate void SetEmailAddressCompletedEventHandler(object sender, SetEmailAddressCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1087.0")]
    public delegate void AddUserAccessCompletedEventHandler(object sender, AddUserAccessCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1087.0")]
    public delegate void RemoveUserAccessCompletedEventHandler(object sender, RemoveUserAccessCompletedEventArgs e);
}


[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
public interface WebServiceSurveysSoap {
    
    ServiceFileDetails[] GetSurveysAvailable(string PDAuser, string Username, string Password, out bool LoginSuccess);
    
    int GetSurveysAvailable2(string PDAuser, string Username, string Password, out NewServiceFileDetails[] filedetails);
    
    ServiceFileDetails[] GetSurveysAvailableType(string PDAuser, string Username, string Password, int SurveyType, out bool LoginSuccess);
    
    int GetSurveysAvailableType2(string PDAuser, string Username, string Password, int SurveyType, out NewServiceFileDetails[] filedetails);
    
    byte[] GetSurvey(string PDAuser, string Username, string Password, string Folder, string ZipName, out bool LoginSuccess);
    
    int GetSurvey2(string PDAuser, string Username, string Password, string Folder, out byte[] bfile);
    
    byte[] GetSurveySection(string PDAuser, string Username, string Password, string Folder, string ZipName, string Version, int Start, int Length, out bool LoginSuccess);
    
    int GetSurveySection2(string PDAuser, string Username, string Password, string Folder, string Version, int Start, int Length, out byte[] bfile);
    
    bool UploadResults(string PDAuser, string Username, string Password, string Folder, string ZipName, byte[] contents, out bool LoginSuccess);
    
    int UploadResultsDeviceId2(string PDAuser, string Username, string DeviceId, string Password, string Folder, byte[] contents);
    
    int UploadAttachIt(string PDAuser, string Username, string Password, string DeviceId, string Folder, string SurveyId, int nType, byte[] contents);
    
    int GetEncryptionKey(string PDAuser, string Username, string Password, out string Serial, out string PublicKey);
    
    int IntGetEncryptionKey(string Username, string EncryptedPassword, out string Serial, out string PublicKey);
    
    bool IntUserLogin(string Username, string EncryptedPassword, string DeviceId, bool ForceLogin, out int ErrorCode, out string Message);
    
    bool IntUserLogout(string Username, string EncryptedPassword, string DeviceId, out int ErrorCode);
    
    int IntGetSurveysAvailable(string Username, string EncryptedPassword, string DeviceId, out SurveyInfo[] filedetails);
    
    int IntGetSurvey(string Username, string Password, string Folder, string ServerPath, string ZipName, int WebHostVersion, out byte[] bfile);
    
    int IntGetSurveySection(string Username, string Password, string Folder, string ServerPath, string ZipName, int WebHostVersion, string Version, int Start, int Length, out byte[] bfile);
    
    void ResultsFileDelete(System.Guid uploadGuid, string DeviceId);
    
    bool IntGetMissingResultSections(string Folder, string ResponseId, int filesize, int SectionsCount, out int[] MissingSections, out int ErrorCode);

    void GetCapabilities(out CyveNex.WebServices.ServerCapability[] capabilities, out int errorCode);
}
