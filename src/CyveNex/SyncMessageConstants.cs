/*
 * Integer message codes for request messages and the replies that answer them, all offset from the
 * Win32 WM_USER base. Requests sit near WM_USER + 3000 and replies mostly near WM_USER + 3100,
 * grouped by the request they answer. The settings block uses 3400 and up, and its replies are
 * written as precomputed literals. No two constants share a value, so a receiver can switch on the
 * raw message number.
 */
namespace CyveNex
{
    public static class SyncMessageConstants
    {
        /// <summary>
        /// 1024 is the Win32 WM_USER value, where message numbers free for an application's own use
        /// begin.
        /// </summary>
        public const int WM_USER = 1024;
        /// <summary>
        /// Request codes count up from WM_USER + 3000, so EXIT is 1024 + 3000 = 4024 and LOGIN is
        /// 4025. Offset 3005 is not assigned.
        /// </summary>
        public const int WM_USER_EXIT = WM_USER + 3000;
        public const int WM_USER_LOGIN = WM_USER + 3001;
        public const int WM_USER_LOGOUT = WM_USER + 3002;
        public const int WM_USER_RESULTS = WM_USER + 3003;
        public const int WM_USER_PRESENT_SURVEY = WM_USER + 3004;
        public const int WM_USER_SURVEY_UPDATE = WM_USER + 3006;
        public const int WM_USER_STARTUP = WM_USER + 3007;
        public const int WM_USER_CLEAR_SETTINGS = WM_USER + 3122;
        public const int WM_USER_REMOTE_LOGIN = WM_USER + 3126;
        public const int WM_USER_REMOTE_LOGOUT = WM_USER + 3127;


        // *******************************
        // RESPONSE MESSSAGES
        public const int WM_USER_EXIT_SUCCESS = WM_USER + 3100;
        /// <summary>
        /// Most success replies are the request code plus 100: LOGIN 4025 gives LOGIN_SUCCESS 4125,
        /// and LOGIN_FAILED is the request plus 200, so 4225.
        /// </summary>
        public const int WM_USER_LOGIN_SUCCESS = WM_USER + 3101;
        public const int WM_USER_LOGIN_FAILED = WM_USER + 3201;
        public const int WM_USER_LOGOUT_SUCCESS = WM_USER + 3102;
        public const int WM_USER_RESULTS_SUCCESS = WM_USER + 3103;
        public const int WM_USER_PRESENT_SURVEY_SUCCESS = WM_USER + 3104;
        public const int WM_USER_SURVEY_UPDATE_SUCCESS = WM_USER + 3106;
        public const int WM_USER_STARTUP_SUCCESS = WM_USER + 3107;
        /// <summary>
        /// Clear-settings and remote replies do not follow the +100 pattern. CLEAR_SETTINGS at 3122
        /// is answered by 3123, and REMOTE_LOGIN at 3126 by 3128.
        /// </summary>
        public const int WM_USER_CLEAR_SETTINGS_SUCCESS = WM_USER + 3123;
        public const int WM_USER_REMOTE_LOGIN_START_SUCCESS = WM_USER + 3128;
        public const int WM_USER_REMOTE_LOGOUT_START_SUCCESS = WM_USER + 3129;
        public const int WM_USER_DOWNLOAD_KEY_START_SUCCESS = WM_USER + 3138;

        // SURVEY UPDATE RESPONSES
        public const int WM_USER_SURVEY_UPDATE_FOUND = WM_USER + 3108;
        public const int WM_USER_SURVEY_UPDATE_COMPLETE = WM_USER + 3109;
        public const int WM_USER_SURVEY_UPDATE_NO_CONNECTION = WM_USER + 3110;
        public const int WM_USER_SURVEY_UPDATE_FAILED = WM_USER + 3118;
        public const int WM_USER_SURVEY_UPDATE_LOGIN_FAILED = WM_USER + 3119;
        public const int WM_USER_SURVEY_UPDATE_TIMEOUT = WM_USER + 3137;

        // RESULTS RESPONSES
        public const int WM_USER_RESULTS_FOUND = WM_USER + 3111;
        public const int WM_USER_RESULTS_COMPLETE = WM_USER + 3112;
        public const int WM_USER_RESULTS_NO_CONNECTION = WM_USER + 3113;
        public const int WM_USER_RESULTS_UPLOAD_FAILED = WM_USER + 3120;
        public const int WM_USER_RESULTS_UPLOAD_LOGIN_FAILED = WM_USER + 3121;
        public const int WM_USER_RESULTS_UPLOAD_MISSING_SURVEY = WM_USER + 3136;

        // CLEAR SETTINGS RESPONSES
        public const int WM_USER_CLEAR_SETTINGS_COMPLETE = WM_USER + 3124;
        public const int WM_USER_CLEAR_SETTINGS_FAILED = WM_USER + 3125;

        // REMOTE LOGIN RESPONSES
        public const int WM_USER_REMOTE_LOGIN_SUCCESS = WM_USER + 3130;
        public const int WM_USER_REMOTE_LOGIN_FAILED = WM_USER + 3131;
        public const int WM_USER_REMOTE_LOGIN_NO_CONNECTION = WM_USER + 3132;
        /// <summary>
        /// These two use offsets 3514 and 3515, which give 4538 and 4539. That puts them just past
        /// the settings block's 4537, not next to the other remote login replies at 3130 to 3132.
        /// </summary>
        public const int WM_USER_REMOTE_LOGIN_INVALID_USER = WM_USER + 3514;
        public const int WM_USER_REMOTE_LOGIN_URL_NOT_SET = WM_USER + 3515;

        // REMOTE LOGOUT RESPONSES
        public const int WM_USER_REMOTE_LOGOUT_SUCCESS = WM_USER + 3133;
        public const int WM_USER_REMOTE_LOGOUT_FAILED = WM_USER + 3134;
        public const int WM_USER_REMOTE_LOGOUT_NO_CONNECTION = WM_USER + 3135;

        // DOWNLOAD KEY RESPONSES
        public const int WM_USER_DOWNLOAD_KEY_SUCCESS = WM_USER + 3139;
        public const int WM_USER_DOWNLOAD_KEY_FAILED = WM_USER + 3140;
        public const int WM_USER_DOWNLOAD_KEY_NO_CONNECTION = WM_USER + 3141;

        // COMMON RESPONSES
        public const int WM_USER_LOGIN_NO_USERS_FILE = WM_USER + 3114;
        public const int WM_USER_LOGIN_NO_SETTINGS_FILE = WM_USER + 3115;
        public const int WM_USER_NOT_LOGGED_IN = WM_USER + 3116;

        public const int WM_USER_EXIT_COMPLETE = WM_USER + 3301;
        public const int WM_USER_CANCELLED = WM_USER + 3302;


        // ********************
        // SETTINGS

        public const int WM_USER_SETTINGS_START = WM_USER + 3000 + 400;
        /// <summary>
        /// Written as WM_USER + 3000 + 400, so START is 4424 and CANCEL is 4425.
        /// </summary>
        public const int WM_USER_SETTINGS_CANCEL = WM_USER + 3000 + 401;

        /// <summary>
        /// Settings replies are absolute literals rather than WM_USER expressions. 4524 equals 1024
        /// + 3500, which is SETTINGS_START + 100, but these values will not move if WM_USER
        /// changes.
        /// </summary>
        public const int WM_USER_SETTINGS_START_SUCCESS = 4524;
        public const int WM_USER_SETTINGS_START_FAILED = 4525;
        public const int WM_USER_SETTINGS_UPDATING_USERS = 4534;
        public const int WM_USER_SETTINGS_UPDATING_SETTINGS = 4535;
        public const int WM_USER_SETTINGS_UPDATE_COMPLETE_SUCCESS = 4536;
        public const int WM_USER_SETTINGS_UPDATE_COMPLETE_FAILED = 4537;

    }
    
}
