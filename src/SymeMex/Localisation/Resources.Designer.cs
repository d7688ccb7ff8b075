namespace SymeMex.Localisation
{
    /// <summary>
    /// The localised strings, looked up in the SymeMex.Localisation.Resources resources.
    /// </summary>
    public class Resources
    {
        static global::System.Resources.ResourceManager resourceMan;

        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("SymeMex.Localisation.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string ButtonTextCancel { get { return ResourceManager.GetString("ButtonTextCancel", Culture); } }
        public static string ButtonTextNo { get { return ResourceManager.GetString("ButtonTextNo", Culture); } }
        public static string ButtonTextOk { get { return ResourceManager.GetString("ButtonTextOk", Culture); } }
        public static string ButtonTextYes { get { return ResourceManager.GetString("ButtonTextYes", Culture); } }
        public static string DemoSurveyOneFile { get { return ResourceManager.GetString("DemoSurveyOneFile", Culture); } }
        public static string DemoSurveyOneName { get { return ResourceManager.GetString("DemoSurveyOneName", Culture); } }
        public static string DemoSurveyTwoFile { get { return ResourceManager.GetString("DemoSurveyTwoFile", Culture); } }
        public static string DemoSurveyTwoName { get { return ResourceManager.GetString("DemoSurveyTwoName", Culture); } }
        public static string LoginInfoCancelled { get { return ResourceManager.GetString("LoginInfoCancelled", Culture); } }
        public static string LoginInfoFailed { get { return ResourceManager.GetString("LoginInfoFailed", Culture); } }
        public static string LoginInfoInvalidUser { get { return ResourceManager.GetString("LoginInfoInvalidUser", Culture); } }
        public static string LoginInfoNoSettings { get { return ResourceManager.GetString("LoginInfoNoSettings", Culture); } }
        public static string LoginInfoSuccess { get { return ResourceManager.GetString("LoginInfoSuccess", Culture); } }
        public static string LoginInfoWait { get { return ResourceManager.GetString("LoginInfoWait", Culture); } }
        public static string MainCloseAppMessage { get { return ResourceManager.GetString("MainCloseAppMessage", Culture); } }
        public static string MainCloseSurveyMessage { get { return ResourceManager.GetString("MainCloseSurveyMessage", Culture); } }
        public static string MainLoginFailedMessage { get { return ResourceManager.GetString("MainLoginFailedMessage", Culture); } }
        public static string MainMissingInfoMessage { get { return ResourceManager.GetString("MainMissingInfoMessage", Culture); } }
        public static string MainScreenNotExistMessage { get { return ResourceManager.GetString("MainScreenNotExistMessage", Culture); } }
        public static string MediaDeleteFile { get { return ResourceManager.GetString("MediaDeleteFile", Culture); } }
        public static string PartialDeleteMessage { get { return ResourceManager.GetString("PartialDeleteMessage", Culture); } }
        public static string SettingsDefaulSubmitPartial { get { return ResourceManager.GetString("SettingsDefaulSubmitPartial", Culture); } }
        public static string SettingsDefaultAutoSendResponses { get { return ResourceManager.GetString("SettingsDefaultAutoSendResponses", Culture); } }
        public static string SettingsDefaultAutoSubmitLast { get { return ResourceManager.GetString("SettingsDefaultAutoSubmitLast", Culture); } }
        public static string SettingsDefaultAutoSyncTime { get { return ResourceManager.GetString("SettingsDefaultAutoSyncTime", Culture); } }
        public static string SettingsDefaultEnableAppTimeout { get { return ResourceManager.GetString("SettingsDefaultEnableAppTimeout", Culture); } }
        public static string SettingsDefaultIdle { get { return ResourceManager.GetString("SettingsDefaultIdle", Culture); } }
        public static string SettingsDefaultKioskMode { get { return ResourceManager.GetString("SettingsDefaultKioskMode", Culture); } }
        public static string SettingsDefaultSubmitTime { get { return ResourceManager.GetString("SettingsDefaultSubmitTime", Culture); } }
        public static string SettingsDefaultSyncBattery { get { return ResourceManager.GetString("SettingsDefaultSyncBattery", Culture); } }
        public static string SettingsDefaultSyncEvery { get { return ResourceManager.GetString("SettingsDefaultSyncEvery", Culture); } }
        public static string SettingsDefaultTimeoutMessage { get { return ResourceManager.GetString("SettingsDefaultTimeoutMessage", Culture); } }
        public static string SettingsDefaultTimeoutMessageTime { get { return ResourceManager.GetString("SettingsDefaultTimeoutMessageTime", Culture); } }
        public static string SettingsDefaultUseIdleTimeout { get { return ResourceManager.GetString("SettingsDefaultUseIdleTimeout", Culture); } }
        public static string SettingsDefaultUseSurveySettings { get { return ResourceManager.GetString("SettingsDefaultUseSurveySettings", Culture); } }
        public static string SettingsLabelAutoSyncTime { get { return ResourceManager.GetString("SettingsLabelAutoSyncTime", Culture); } }
        public static string SettingsLabelCountdownTime { get { return ResourceManager.GetString("SettingsLabelCountdownTime", Culture); } }
        public static string SettingsLabelIdle { get { return ResourceManager.GetString("SettingsLabelIdle", Culture); } }
        public static string SettingsLabelSubmitTime { get { return ResourceManager.GetString("SettingsLabelSubmitTime", Culture); } }
        public static string SettingsLabelSyncBattery { get { return ResourceManager.GetString("SettingsLabelSyncBattery", Culture); } }
        public static string SettingsLabelSyncEvery { get { return ResourceManager.GetString("SettingsLabelSyncEvery", Culture); } }
        public static string SettingsMaxSyncBattery { get { return ResourceManager.GetString("SettingsMaxSyncBattery", Culture); } }
        public static string SettingsMinIdle { get { return ResourceManager.GetString("SettingsMinIdle", Culture); } }
        public static string SettingsMinSubmitTime { get { return ResourceManager.GetString("SettingsMinSubmitTime", Culture); } }
        public static string SettingsMinSyncBattery { get { return ResourceManager.GetString("SettingsMinSyncBattery", Culture); } }
        public static string SettingsMinTimeoutMessageTime { get { return ResourceManager.GetString("SettingsMinTimeoutMessageTime", Culture); } }
        public static string SettingsResetDefaultsMessage { get { return ResourceManager.GetString("SettingsResetDefaultsMessage", Culture); } }
        public static string SettingsSubmitMessageError { get { return ResourceManager.GetString("SettingsSubmitMessageError", Culture); } }
        public static string SiteIdMessage { get { return ResourceManager.GetString("SiteIdMessage", Culture); } }
        public static string StatsDateFromError { get { return ResourceManager.GetString("StatsDateFromError", Culture); } }
        public static string StatsDateToError { get { return ResourceManager.GetString("StatsDateToError", Culture); } }
        public static string SubmitMessageDefault { get { return ResourceManager.GetString("SubmitMessageDefault", Culture); } }
        public static string SurveyAbandonMessage { get { return ResourceManager.GetString("SurveyAbandonMessage", Culture); } }
        public static string SurveyDemoModeMessage { get { return ResourceManager.GetString("SurveyDemoModeMessage", Culture); } }
        public static string SurveyDiscardCase { get { return ResourceManager.GetString("SurveyDiscardCase", Culture); } }
        public static string SurveyErrorMessage { get { return ResourceManager.GetString("SurveyErrorMessage", Culture); } }
        public static string SurveyNotFoundMessage { get { return ResourceManager.GetString("SurveyNotFoundMessage", Culture); } }
        public static string SyncLabelCancelled { get { return ResourceManager.GetString("SyncLabelCancelled", Culture); } }
        public static string SyncLabelDownloadKeyFailed { get { return ResourceManager.GetString("SyncLabelDownloadKeyFailed", Culture); } }
        public static string SyncLabelDownloadSurveys { get { return ResourceManager.GetString("SyncLabelDownloadSurveys", Culture); } }
        public static string SyncLabelDownloadSurveysError { get { return ResourceManager.GetString("SyncLabelDownloadSurveysError", Culture); } }
        public static string SyncLabelEncryptionKey { get { return ResourceManager.GetString("SyncLabelEncryptionKey", Culture); } }
        public static string SyncLabelEncryptionKeyError { get { return ResourceManager.GetString("SyncLabelEncryptionKeyError", Culture); } }
        public static string SyncLabelEncryptionKeyReceived { get { return ResourceManager.GetString("SyncLabelEncryptionKeyReceived", Culture); } }
        public static string SyncLabelLoginFailed { get { return ResourceManager.GetString("SyncLabelLoginFailed", Culture); } }
        public static string SyncLabelNoConnection { get { return ResourceManager.GetString("SyncLabelNoConnection", Culture); } }
        public static string SyncLabelResultsComplete { get { return ResourceManager.GetString("SyncLabelResultsComplete", Culture); } }
        public static string SyncLabelResultsFailed { get { return ResourceManager.GetString("SyncLabelResultsFailed", Culture); } }
        public static string SyncLabelSendResults { get { return ResourceManager.GetString("SyncLabelSendResults", Culture); } }
        public static string SyncLabelSendResultsError { get { return ResourceManager.GetString("SyncLabelSendResultsError", Culture); } }
        public static string SyncLabelSurveysComplete { get { return ResourceManager.GetString("SyncLabelSurveysComplete", Culture); } }
        public static string SyncLabelSurveysFailed { get { return ResourceManager.GetString("SyncLabelSurveysFailed", Culture); } }
        public static string SyncLabelSurveysFound { get { return ResourceManager.GetString("SyncLabelSurveysFound", Culture); } }
        public static string SyncLabelUploadFailed { get { return ResourceManager.GetString("SyncLabelUploadFailed", Culture); } }
        public static string ValidateBetween { get { return ResourceManager.GetString("ValidateBetween", Culture); } }
        public static string ValidateGreaterThan { get { return ResourceManager.GetString("ValidateGreaterThan", Culture); } }
        public static string ValidateIsNotNumber { get { return ResourceManager.GetString("ValidateIsNotNumber", Culture); } }
        public static string ValidateLessThan { get { return ResourceManager.GetString("ValidateLessThan", Culture); } }
        public static string ValidateParsingError1 { get { return ResourceManager.GetString("ValidateParsingError1", Culture); } }
        public static string ValidateParsingError2 { get { return ResourceManager.GetString("ValidateParsingError2", Culture); } }
    }
}
