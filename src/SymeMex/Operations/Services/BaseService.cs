/*
 * Gives the sync services a shared base: accessors for the login and sync view models held by the
 * locator, the signed-in user packaged as the UserInfo that server calls take, and a service
 * client built from a user's cached URL. SendReply turns a reply code into text, chooses between
 * the login notice and the sync label, and hands that text to the UI thread. GetCurrentUserUrl
 * picks a server address by precedence, from the user's own URL down to the settings.
 */
namespace SymeMex.Operations.Services
{
    using System;

    using CyveNex;
    using CyveNex.WebServices;
    using SolvaTix;
    using SymeMex.Localisation;
    using SymeMex.Models;

    /// <summary>
    /// What the services share: the view models they report to, the signed-in user and the
    /// connection to that user's sync server.
    /// </summary>
    public class BaseService
    {
        /// <summary>
        /// Read from the locator on each access, so a service reports to the view model instances
        /// the UI holds.
        /// </summary>
        protected static LoginViewModel LoginViewModel
        {
            get { return SolvaTix.Utils.Locator.Login; }
        }

        protected static SyncViewModel SyncModel
        {
            get { return SolvaTix.Utils.Locator.Sync; }
        }

        /// <summary>
        /// A fresh UserInfo on every read; it needs a signed-in user, because GetUserInfo reads
        /// that user's fields.
        /// </summary>
        protected static UserInfo Currentuser
        {
            get { return GetUserInfo(UsersData.Instance.LoggedInUser); }
        }

        /// <summary>
        /// Turns a SyncMessageConstants reply code into the login notice or the sync label, with
        /// the count where the text has a place for it.
        /// </summary>
        public static void SendReply(uint code, uint? count)
        {
            string text;
            // Codes handled in the switch go to the login notice; the default case clears this and
            // sends the text to the sync label instead. warning stays true except for the two
            // success codes.
            bool login = true;
            bool warning = true;
            switch ((int)code)
            {
                case SyncMessageConstants.WM_USER_LOGIN_SUCCESS:
                case SyncMessageConstants.WM_USER_REMOTE_LOGIN_SUCCESS:
                    text = Resources.LoginInfoSuccess;
                    warning = false;
                    break;
                case SyncMessageConstants.WM_USER_LOGIN_FAILED:
                case SyncMessageConstants.WM_USER_REMOTE_LOGIN_FAILED:
                    text = Resources.LoginInfoFailed;
                    break;
                case SyncMessageConstants.WM_USER_REMOTE_LOGIN_NO_CONNECTION:
                    text = Resources.SyncLabelNoConnection;
                    break;
                case SyncMessageConstants.WM_USER_REMOTE_LOGIN_INVALID_USER:
                    text = Resources.LoginInfoInvalidUser;
                    break;
                case SyncMessageConstants.WM_USER_LOGIN_NO_SETTINGS_FILE:
                    text = Resources.LoginInfoNoSettings;
                    break;
                default:
                    login = false;
                    text = SyncLabel((int)code);
                    break;
            }
            // Fills a {0} placeholder in the chosen text with the count, a null count giving 0;
            // for example, count 3 puts 3 in that place, and a text without a placeholder comes
            // out unchanged.
            text = string.Format(text, count ?? 0);
            Logging.Instance.LogMessage("SendReply " + code + ": " + text);
            // SendReply is called from the sync's background work, as in SurveyUpdateService, so
            // the view-model update goes through DispatchAdapter while the log line is written on
            // the calling thread.
            DispatchAdapter.Invoke(() =>
            {
                if (login)
                {
                    LoginViewModel.SetNotifyText(text, warning);
                }
                else
                {
                    SyncModel.SyncLabelText = text;
                }
            });
        }

        static string SyncLabel(int code)
        {
            switch (code)
            {
                case SyncMessageConstants.WM_USER_SURVEY_UPDATE_FOUND:
                    return Resources.SyncLabelSurveysFound;
                case SyncMessageConstants.WM_USER_SURVEY_UPDATE_COMPLETE:
                    return Resources.SyncLabelSurveysComplete;
                case SyncMessageConstants.WM_USER_SURVEY_UPDATE_FAILED:
                    return Resources.SyncLabelSurveysFailed;
                case SyncMessageConstants.WM_USER_RESULTS_FOUND:
                    return Resources.SyncLabelSendResults;
                case SyncMessageConstants.WM_USER_RESULTS_COMPLETE:
                    return Resources.SyncLabelResultsComplete;
                case SyncMessageConstants.WM_USER_RESULTS_UPLOAD_FAILED:
                    return Resources.SyncLabelResultsFailed;
                case SyncMessageConstants.WM_USER_SURVEY_UPDATE_LOGIN_FAILED:
                case SyncMessageConstants.WM_USER_RESULTS_UPLOAD_LOGIN_FAILED:
                    return Resources.SyncLabelLoginFailed;
                case SyncMessageConstants.WM_USER_DOWNLOAD_KEY_SUCCESS:
                    return Resources.SyncLabelEncryptionKeyReceived;
                case SyncMessageConstants.WM_USER_DOWNLOAD_KEY_FAILED:
                    return Resources.SyncLabelDownloadKeyFailed;
                case SyncMessageConstants.WM_USER_SURVEY_UPDATE_NO_CONNECTION:
                case SyncMessageConstants.WM_USER_RESULTS_NO_CONNECTION:
                case SyncMessageConstants.WM_USER_DOWNLOAD_KEY_NO_CONNECTION:
                    return Resources.SyncLabelNoConnection;
                default:
                    // A code with no label of its own shows as the word Reply and the number, e.g.
                    // code 1234 gives "Reply 1234".
                    return "Reply " + code;
            }
        }

        public static bool GetUseSubsServer()
        {
            return Settings.Instance.UseSubsServer;
        }

        /// <summary>
        /// The signed-in user's sync server; before a user is known, the directory when it is in
        /// use, else the server URL of the settings.
        /// </summary>
        public static string GetCurrentUserUrl()
        {
            User user = UsersData.Instance.LoggedInUser;
            if (user != null && !string.IsNullOrWhiteSpace(user.Url))
            {
                return user.Url;
            }
            // Example: a user whose Url is empty or blank falls through to here; with
            // UseSubsServer on, SubsServerUrl is returned, otherwise Settings.Url.
            return GetUseSubsServer() ? Settings.Instance.SubsServerUrl : Settings.Instance.Url;
        }

        public static string GetCachedUrl(string username)
        {
            User user = UsersData.Instance.GetUserDetails(username);
            // An unknown username gives an empty string rather than null.
            return user == null ? string.Empty : user.Url;
        }

        protected static UserInfo GetUserInfo(User user)
        {
            return new UserInfo
            {
                UserName = user.Username,
                EncryptedPassword = user.EncryptedPassword,
                DeviceId = DeviceId.Instance.GetDeviceId(),
                SMAClientVersion = AppData.Version
            };
        }

        /// <summary>
        /// Uses the URL cached on that user's record, not GetCurrentUserUrl, so no settings
        /// fallback applies here.
        /// </summary>
        protected static SyncServiceClient GetConnection(string username)
        {
            return WebServiceSSLHelper.CreateWebService(GetCachedUrl(username));
        }
    }
}
