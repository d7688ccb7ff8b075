/*
 * Integer reply codes: -1 marks a connection failure, 0 success, and positive values other
 * outcomes such as login failure or partial success. Also declares a server capability enum.
 */
namespace CyveNex.WebServices
{

    public enum REPLY_CODES
    {
        CONNECTION_FAILURE = -1,

        SUCCESS = 0,

        UNKNOWNFAILURE = 1,

        LOGINFAILED = 2,

        SURVEYMISSING = 3,

        UNZIPFAILED = 4,

        FAILEDWRITINGWEBHOSTFILE = 5,

        UNAUTHORIZEDACCESS = 6,

        SURVEYZIPMISSING = 7,

        VERSIONWRONG = 8,

        PASSWORDDECRYPTIONFAILED = 9,

        PARTIALSUCCESS = 10,

        FILETOOLARGE = 11,

        USER_DISABLED = 12,

        USER_MOVED = 13,

        FILE_ZERO_LENGTH = 14,
    }

    public enum ServerCapability
    {
        EmailAlerts
    }

}
