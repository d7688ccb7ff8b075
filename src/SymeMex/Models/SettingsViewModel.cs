/*
 * Backs a settings screen in which each option is a change-notifying property. Numeric options are
 * held as strings, so that the user's text can be validated before it is parsed. LoadDetails
 * copies the Settings singleton into these properties and falls back to resource defaults for
 * blank values. SetDefaults fills the properties from the resource defaults and then saves.
 * SaveDetails validates the numeric fields and the custom submit message, writes every property
 * back into Settings, saves, and restarts auto sync when its on/off flag or its interval changed.
 * SubmitMessageType decides the heading, the text and the editability of the submit message
 * through SetSubmitMessageText.
 */
using System.Reflection;
using SymeMex.Localisation;
using SymeMex.UI;
using SolvaTix.Utils;
using SymeMex.Operations.Commands;

namespace SymeMex.Models
{
    public class SettingsViewModel:BaseViewModel
    {
        private bool _kioskmode;
        /// <summary>
        /// Selects which of the three branches of SetSubmitMessageText fills the heading, the
        /// message and the enabled flag.
        /// </summary>
        private SubmitMessage _submitMessageType;
        private string _submitMessage;
        private string _submitHeading;
        private bool _submitMessageEnabled;

        private bool _useSurveySettings;
        private bool _useTimeout;
        /// <summary>
        /// Numeric settings are kept as text and converted with int.Parse only in SaveDetails,
        /// after ValidateDetails has accepted them.
        /// </summary>
        private string _idleTimeout;

        private bool _submitPartial;
        private string _timeoutMessageTime;
        private string _timeoutMessage;

        private bool _autoSubmitLast;
        private string _autoSubmitTime;

        private bool _autoSendResponses;
        private string _autoSyncTime;
        private string _syncNoResponses;
        private string _batteryPercent;

        private bool _enableAppTimeout;

        public SettingsViewModel()
        {

        }

        public bool IsExitingScreen { get; set; }

        public bool KioskMode
        {
            get { return _kioskmode; }
            set
            {
                _kioskmode = value;
                RaisePropertyChanged("KioskMode");
            }
        }

        /// <summary>
        /// Setting the type also recomputes the heading and the message, so any text typed into
        /// SubmitMessage is overwritten. For example, switching from eCustom to eDefault shows the
        /// default text, and switching back reloads Settings.Instance.SubmitMessage, the last saved
        /// custom text, not what was being edited.
        /// </summary>
        public SubmitMessage SubmitMessageType
        {
            get { return _submitMessageType; }
            set
            {
                _submitMessageType = value;
                RaisePropertyChanged("SubmitMessageType");
                SetSubmitMessageText();
            }
        }

        public string SubmitMessage
        {
            get { return _submitMessage; }
            set
            {
                _submitMessage = value;
                RaisePropertyChanged("SubmitMessage");
            }
        }

        public string SubmitHeading
        {
            get { return _submitHeading; }
            set
            {
                _submitHeading = value;
                RaisePropertyChanged("SubmitHeading");
            }
        }

        public bool SubmitMessageEnabled
        {
            get { return _submitMessageEnabled; }
            set
            {
                _submitMessageEnabled = value;
                RaisePropertyChanged("SubmitMessageEnabled");
            }
        }

        /// <summary>
        /// eNone clears the heading and the message and disables editing. eCustom shows the saved
        /// custom text and allows editing. Every other value falls through to the default branch.
        /// </summary>
        public void SetSubmitMessageText()
        {
            if (_submitMessageType == SymeMex.SubmitMessage.eNone)
            {
                SubmitHeading = string.Empty;
                SubmitMessage = string.Empty;
                SubmitMessageEnabled = false;
                return;
            }

            if (_submitMessageType == SymeMex.SubmitMessage.eCustom)
            {
                SubmitHeading = "Custom Message:";
                SubmitMessage = Settings.Instance.SubmitMessage;
                SubmitMessageEnabled = true;
                return;
            }

            // Reached for any value other than eNone and eCustom, eDefault included. The default
            // text is shown read-only.
            SubmitHeading = "Default Message:";
            SubmitMessage = Resources.SubmitMessageDefault;
            SubmitMessageEnabled = false;
        }

        public bool UseSurveySettings
        {
            get { return _useSurveySettings; }
            set
            {
                _useSurveySettings = value;
                RaisePropertyChanged("UseSurveySettings");
            }
        }

        public bool UseIdleTimeout
        {
            get { return _useTimeout; }
            set
            {
                _useTimeout = value;
                RaisePropertyChanged("UseIdleTimeout");
            }
        }

        public string IdleTimeout
        {
            get { return _idleTimeout; }
            set
            {
                _idleTimeout = value;
                RaisePropertyChanged("IdleTimeout");
            }
        }

        public bool SubmitPartial
        {
            get { return _submitPartial; }
            set
            {
                _submitPartial = value;
                RaisePropertyChanged("SubmitPartial");
            }
        }

        public string TimeoutMessageTime
        {
            get { return _timeoutMessageTime; }
            set
            {
                _timeoutMessageTime = value;
                RaisePropertyChanged("TimeoutMessageTime");
            }
        }

        public string TimeoutMessage
        {
            get { return _timeoutMessage; }
            set
            {
                _timeoutMessage = value;
                RaisePropertyChanged("TimeoutMessage");
            }
        }

        public bool AutoSubmitLast
        {
            get { return _autoSubmitLast; }
            set
            {
                _autoSubmitLast = value;
                RaisePropertyChanged("AutoSubmitLast");
            }
        }

        public string AutoSubmitTime
        {
            get { return _autoSubmitTime; }
            set
            {
                _autoSubmitTime = value;
                RaisePropertyChanged("AutoSubmitTime");
            }
        }

        public bool AutoSendResponses
        {
            get { return _autoSendResponses; }
            set
            {
                _autoSendResponses = value;
                RaisePropertyChanged("AutoSendResponses");
            }
        }

        public string AutoSyncTime
        {
            get { return _autoSyncTime; }
            set
            {
                _autoSyncTime = value;
                RaisePropertyChanged("AutoSyncTime");
            }
        }

        public string SyncNoResponses
        {
            get { return _syncNoResponses; }
            set
            {
                _syncNoResponses = value;
                RaisePropertyChanged("SyncNoResponses");
            }
        }

        public string BatteryPercent
        {
            get { return _batteryPercent; }
            set
            {
                _batteryPercent = value;
                RaisePropertyChanged("BatteryPercent");
            }
        }

        public bool EnableAppTimeout
        {
            get { return _enableAppTimeout; }
            set
            {
                _enableAppTimeout = value;
                RaisePropertyChanged("EnableAppTimeout");
            }
        }

        /// <summary>
        /// Numeric settings are converted with ToString and passed through UpdateField, so the
        /// resource default is used only when the stored value's text is null or whitespace.
        /// TimeoutMessage is the one string passed through directly.
        /// </summary>
        public void LoadDetails()
        {
            KioskMode = Settings.Instance.KioskMode;
            AutoSendResponses = Settings.Instance.AutoSendResponses;
            UpdateField("AutoSyncTime", Settings.Instance.AutoSyncTime.ToString(), Resources.SettingsDefaultAutoSyncTime);
            UpdateField("SyncNoResponses", Settings.Instance.SyncNoResponses.ToString(), Resources.SettingsDefaultSyncEvery);
            UpdateField("BatteryPercent", Settings.Instance.BatteryPercent.ToString(), Resources.SettingsDefaultSyncBattery);

            UseSurveySettings = Settings.Instance.UseSurveySettings;
            UseIdleTimeout = Settings.Instance.UseIdleTimeout;
            UpdateField("IdleTimeout", Settings.Instance.IdleTimeout.ToString(), Resources.SettingsDefaultIdle);

            SubmitPartial = Settings.Instance.SubmitPartial;
            AutoSubmitLast = Settings.Instance.AutoSubmitLast;
            UpdateField("AutoSubmitTime", Settings.Instance.AutoSubmitTime.ToString(), Resources.SettingsDefaultSubmitTime);

            SubmitMessageType = Settings.Instance.SubmitMessageType;
            SetSubmitMessageText();
            UpdateField("TimeoutMessageTime", Settings.Instance.TimeoutMessageTime.ToString(), Resources.SettingsDefaultTimeoutMessageTime);
            UpdateField("TimeoutMessage", Settings.Instance.TimeoutMessage, Resources.SettingsDefaultTimeoutMessage);

            EnableAppTimeout = Settings.Instance.EnableAppTimeout;
        }

        /// <summary>
        /// Finds the public property by name through reflection and sets it, which goes through its
        /// setter and raises PropertyChanged. The name must match a public string property of this
        /// class exactly; otherwise GetProperty returns null and SetValue throws a
        /// NullReferenceException. For example, UpdateField("IdleTimeout", " ", "30") sets
        /// IdleTimeout to "30".
        /// </summary>
        private void UpdateField(string fieldname, string value, string defaultValue)
        {
            PropertyInfo field=GetType().GetProperty(fieldname);
            if (string.IsNullOrWhiteSpace(value))
            {
                field.SetValue(this, defaultValue);
                return;
            }

            field.SetValue(this, value);
        }

        /// <summary>
        /// The boolean defaults are resource strings read with bool.Parse, which accepts "True" or
        /// "False" in any case and throws FormatException for anything else. Ending with
        /// SaveDetails sends the defaults through the same validation and, if they pass, writes
        /// them into Settings.
        /// </summary>
        public void SetDefaults()
        {
            KioskMode = bool.Parse(Resources.SettingsDefaultKioskMode);
            AutoSendResponses = bool.Parse(Resources.SettingsDefaultAutoSendResponses);
            AutoSyncTime = Resources.SettingsDefaultAutoSyncTime;
            SyncNoResponses = Resources.SettingsDefaultSyncEvery;
            BatteryPercent = Resources.SettingsDefaultSyncBattery;
            
            UseSurveySettings = bool.Parse(Resources.SettingsDefaultUseSurveySettings);
            UseIdleTimeout = bool.Parse(Resources.SettingsDefaultUseIdleTimeout);
            IdleTimeout = Resources.SettingsDefaultIdle;

            SubmitPartial = bool.Parse(Resources.SettingsDefaulSubmitPartial);
            AutoSubmitLast = bool.Parse(Resources.SettingsDefaultAutoSubmitLast);
            AutoSubmitTime = Resources.SettingsDefaultSubmitTime;

            SubmitMessageType = SymeMex.SubmitMessage.eDefault;
            SetSubmitMessageText();
            TimeoutMessageTime = Resources.SettingsDefaultTimeoutMessageTime;
            TimeoutMessage=Resources.SettingsDefaultTimeoutMessage;

            EnableAppTimeout = bool.Parse(Resources.SettingsDefaultEnableAppTimeout);
            SaveDetails();
        }

        /// <summary>
        /// Each check calls the Validator before applying &amp;&amp; bRet, so a failing field does
        /// not short-circuit the later checks and every field is validated in one pass.
        /// </summary>
        public bool ValidateDetails()
        {
            bool bRet = true;

            // Only the battery check receives both a minimum and a maximum resource. The other
            // checks pass string.Empty in the maximum position.
            bRet = Validator.ValidateNumber(Resources.SettingsLabelSyncBattery, _batteryPercent,
                    Resources.SettingsMinSyncBattery, Resources.SettingsMaxSyncBattery, true);

            // For the auto-sync time and the sync-every count, the default resource is passed
            // where the other checks pass their Min resource.
            bRet = Validator.ValidateNumber(Resources.SettingsLabelAutoSyncTime, _autoSyncTime,
                Resources.SettingsDefaultAutoSyncTime, string.Empty, true) && bRet;

            bRet = Validator.ValidateNumber(Resources.SettingsLabelSyncEvery,
                _syncNoResponses, Resources.SettingsDefaultSyncEvery, string.Empty, true) && bRet;

            bRet = Validator.ValidateNumber(Resources.SettingsLabelIdle, _idleTimeout,
                Resources.SettingsMinIdle, string.Empty, true) && bRet;

            bRet = Validator.ValidateNumber(Resources.SettingsLabelSubmitTime, _autoSubmitTime,
                Resources.SettingsMinSubmitTime, string.Empty, true) && bRet;

            bRet = Validator.ValidateNumber(Resources.SettingsLabelCountdownTime, _timeoutMessageTime,
                Resources.SettingsMinTimeoutMessageTime, string.Empty, true) && bRet;

            // The custom-message check runs only after all numeric checks have passed, so this
            // method shows its message box at most once, and only for a blank custom message.
            if (bRet && SubmitMessageType == SymeMex.SubmitMessage.eCustom 
                && string.IsNullOrWhiteSpace(SubmitMessage))
            {
                MessageBox.ShowMessage(Resources.SettingsSubmitMessageError);
                bRet = false;
            }

            return bRet;
        }

        public bool SaveDetails()
        {
            // Nothing is written to Settings unless validation succeeds; the int.Parse calls below
            // depend on this.
            if (!ValidateDetails())
                return false;

            // The old auto-send flag and interval are captured before they are overwritten, so
            // that a change can be detected after saving. The interval is compared as text: if
            // validation accepts "010", it differs from the stored "10", although both parse to
            // 10.
            bool bSyncAuto = Settings.Instance.AutoSendResponses;
            string strAutoSyncTime = Settings.Instance.AutoSyncTime.ToString();

            Settings.Instance.KioskMode = KioskMode;
            Settings.Instance.AutoSendResponses = AutoSendResponses;
            Settings.Instance.AutoSyncTime = int.Parse(AutoSyncTime);
            Settings.Instance.SyncNoResponses = int.Parse(SyncNoResponses);
            Settings.Instance.BatteryPercent = int.Parse(BatteryPercent);
            Settings.Instance.UseSurveySettings = UseSurveySettings;
            Settings.Instance.UseIdleTimeout = UseIdleTimeout;
            Settings.Instance.IdleTimeout = int.Parse(IdleTimeout);

            Settings.Instance.SubmitPartial = SubmitPartial;
            Settings.Instance.AutoSubmitLast = AutoSubmitLast;
            Settings.Instance.AutoSubmitTime = int.Parse(AutoSubmitTime);
            Settings.Instance.SubmitMessageType = SubmitMessageType;
            Settings.Instance.SubmitMessage = SubmitMessage;
            Settings.Instance.TimeoutMessageTime = int.Parse(TimeoutMessageTime);
            Settings.Instance.TimeoutMessage = TimeoutMessage;

            Settings.Instance.EnableAppTimeout = EnableAppTimeout;
            Settings.Instance.Save();

            // A restart happens only when an auto-sync setting changed and no sync is in progress.
            // Locator.Sync is cancelled and is asked to start auto sync again only if auto-send is
            // now on. While a sync is running, nothing is restarted here.
            if ((bSyncAuto != AutoSendResponses) || (strAutoSyncTime != AutoSyncTime))
            {
                if (Locator.Sync.IsSyncRunning == false)
                {
                    Locator.Sync.Cancel();

                    if (AutoSendResponses)
                        Locator.Sync.RaiseStartAutoSyncEvent();
                }
            }

            return true;
        }

        public System.Windows.Input.ICommand ValidateCommand { get; private set; }

    }
}
