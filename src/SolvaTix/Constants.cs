/*
 * Shared file names, folder names, service paths and numeric defaults for the app. Surveys,
 * results, partials and downloads each have a named folder, and settings live in separate .ini and
 * .xml files. The service path constants are designed to be joined onto a server base address.
 */
namespace SolvaTix
{
    public static class Constants
    {
        public enum UpdateGoToScreen { GoToLogin, GoToNowhere, GoToFinished }

        public const string RESPONSES_FILE = "responses.txt";

        /// <summary>
        ///  This is the extension on the survey file name to indicate
        ///  that we should send email alerts, and the list will be
        ///  after this in the survey zip.
        /// </summary>
        public const string EMAIL_ALERTS_EXT = ".EmailAlerts";

        public const string ATTACHMENTS_FILE = "attachments.txt";

        public const string INDEX_FILE = "index";

        public const string SURVEYS_FOLDER = "Surveys";
        public const string RESULTS_FOLDER = "Results";
        public const string PARTIALS_FOLDER = "Partials";
        public const string DEMO_FOLDER_NAME = "Default";

        // the Users folder is relative to the CyveNex folder
        public const string USERS_FOLDER = "Users";

        public const string DOWNLOAD_FOLDER = "Download";
        public const string PROGRAM_DOWNLOAD_FOLDER = "DownloadProgram";

        public const string JSINT_FOLDER = "JSInterviewer";
        public const string JSINT_VERSION = "0";

        /// <summary>
        /// Equals SERVICE_FOLDER followed by SERVICE_ASMX, so changing one of those two without
        /// this one makes the paths disagree.
        /// </summary>
        public const string SERVICE_FOLDER_ASMX = "/CyveNexServer/WebServiceSurveys.asmx";

        public const int DEVICE_WIDTH = 500;

        public const string VERSION_FILE = "Version.ini";
        public const string NAME_FILE = "Name.ini";
        public const string PAUSED_FILE = "Paused.ini";
        public const string SERVER_PATH_FILE = "ServerPath.ini";
        public const string SETTINGS_FILE = "Settings.xml";

        public const string SupportURL = "https://logsubmit.talvefen.com/SupportUpload.svc";

        public const string mimeType = "text/html";
        public const string encoding = "UTF-8";

        public const int DEFAULT_AUTOSYNC_MIN_TIME = 10;

        /// <summary>
        /// Unlike the other numeric settings, the default timeout is stored as the string "10", so
        /// callers must parse it.
        /// </summary>
        public const string _DEFAULT_TIMEOUT = "10";
        public const int _TIME_LOGIN = 60;
        /// <summary>
        /// 65535 is 2^16 - 1, one byte short of 64 KiB.
        /// </summary>
        public const int BUFFER_SIZE = 65535;

        public const int LocationIntent = 99;
        public const string APPLICATION_NAME = "SymeMex Anywhere";

        public const string SERVICE_FOLDER = "/CyveNexServer";
        public const string SERVICE_ASMX = "/WebServiceSurveys.asmx";

        public const string OLD_DEFAULT_SERVER = "https://www.talvefen.com/wh";
        /// <summary>
        /// This is OLD_DEFAULT_SERVER with SERVICE_FOLDER_ASMX appended.
        /// </summary>
        public const string OLD_DEFAULT_WEBHOST = "https://www.talvefen.com/wh/CyveNexServer/WebServiceSurveys.asmx";
    }
}
