/*
 * Hosts a survey in a WPF web view served from a local HTTP server, and drives its lifecycle from
 * start through submit, error, timeout, partial save and close. The survey service in Locator
 * raises events that SetCallbacks wires to handlers here, and CloseDown unwires them. BeginSurvey
 * resets the idle state and navigates the view to the local server. A timer tick compares the idle
 * time, taken from MouseHook's start ticks, against the survey's timeouts, and
 * WebServer.PauseTimer suspends that check while a dialog is open. Completed surveys count down
 * nResponseOn, which decides when results are uploaded in the background.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SymeMex;
using SymeMex.Localisation;
using SymeMex.Models;
using SymeMex.Operations.Services;
using SolvaTix;

namespace SymeMex.UI
{
    public partial class SurveyUI : Base, ISurveyUI
    {
        /// <summary>
        /// Counts the completed surveys left before the next automatic upload. It starts at
        /// SyncNoResponses and is reset to it after each upload is started.
        /// </summary>
        private int nResponseOn;

        /// <summary>
        /// Static, so every SurveyUI instance shares one timeout phase. It stops tick from opening
        /// a second timeout dialog while one is already showing.
        /// </summary>
        public static TimeoutPhase InTimeout { get; set; }

        /// <summary>
        /// Removes each handler before adding it, because removing a handler that is not subscribed
        /// does nothing in C#. Calling this more than once therefore leaves exactly one
        /// subscription per event instead of stacking duplicate handlers.
        /// </summary>
        private void SetCallbacks()
        {
            Locator.Survey.ShowSiteId -= SiteId;
            Locator.Survey.DemoSurveySubmit -= DemoSurveySubmit;
            Locator.Survey.StartTimer -= StartSurveyTimer;
            Locator.Survey.StopTimer -= StopSurveyTimer;
            Locator.Survey.ErrorSurvey -= ErrorSurvey;
            Locator.Survey.SuccessSurvey -= SuccessSurvey;
            Locator.Survey.ResetSurvey -= ResetSurvey;
            Locator.Survey.RunJavascript -= RunJavascriptEvent;
            Locator.Survey.HandleClick -= HandleClickEvent;
            Locator.Survey.ShowSavePartialSurveyDialog -= ShowSavePartialSurveyDialog;
            Locator.Survey.ShowSiteId += SiteId;
            Locator.Survey.DemoSurveySubmit += DemoSurveySubmit;
            Locator.Survey.StartTimer += StartSurveyTimer;
            Locator.Survey.StopTimer += StopSurveyTimer;
            Locator.Survey.ErrorSurvey += ErrorSurvey;
            Locator.Survey.SuccessSurvey += SuccessSurvey;
            Locator.Survey.ResetSurvey += ResetSurvey;
            Locator.Survey.RunJavascript += RunJavascriptEvent;
            Locator.Survey.HandleClick += HandleClickEvent;
            Locator.Survey.ShowSavePartialSurveyDialog += ShowSavePartialSurveyDialog;
        }

        /// <summary>
        /// Undoes SetCallbacks so that a closed screen no longer reacts to survey events. It then
        /// finishes the survey, clears the pause count and stops the idle timer.
        /// </summary>
        private void CloseDown()
        {
            Locator.Survey.ShowSiteId -= SiteId;
            Locator.Survey.DemoSurveySubmit -= DemoSurveySubmit;
            Locator.Survey.StartTimer -= StartSurveyTimer;
            Locator.Survey.StopTimer -= StopSurveyTimer;
            Locator.Survey.ErrorSurvey -= ErrorSurvey;
            Locator.Survey.SuccessSurvey -= SuccessSurvey;
            Locator.Survey.ResetSurvey -= ResetSurvey;
            Locator.Survey.RunJavascript -= RunJavascriptEvent;
            Locator.Survey.HandleClick -= HandleClickEvent;
            Locator.Survey.ShowSavePartialSurveyDialog -= ShowSavePartialSurveyDialog;
            Locator.Survey.Finish();
            Locator.Survey.TimerPauseCount = 0;
            StopTimer();
        }

        /// <summary>
        /// On success the message box's OK callback is Back, which leaves the survey screen. On
        /// failure the OK callback resumes the paused timer so the interview can go on.
        /// </summary>
        private void SavePartialAndClose()
        {
            if (Utils.Locator.Survey.SavePartialsData())
            {
                MessageBox.ShowMessage("The survey has been saved with name " + Locator.Survey.PartialSaveName, Back);
                return;
            }
            MessageBox.ShowMessage("There was an error. The survey has not been saved.", WebServer.PauseTimer.Continue);
        }

        /// <summary>
        /// The timer stays paused while the site-id screen is shown. PoppedScreen later resumes the
        /// survey without restarting it when EnteringFrom is SiteId.
        /// </summary>
        protected void SiteId(object sender, object args)
        {
            WebServer.PauseTimer.Pause();
            GoToScreen(Screen.SiteId);
        }

        /// <summary>
        /// Used when the survey is set to close after a submit. The response is counted toward
        /// auto-sync, the interview data is cleared, and the screen is left. Exceptions are logged
        /// and swallowed, so a failure leaves the screen open.
        /// </summary>
        public void SuccessOkCloseSurvey()
        {
            try
            {
                AutoSendResponses();
                Locator.Survey.InterviewData = string.Empty;
                Back();
            }
            catch (Exception ex)
            {
                Logging.Instance.LogMessage("Exception in SuccessOKCloseSurvey: " + ex.ToString());
            }
        }

        /// <summary>
        /// Same as SuccessOkCloseSurvey, except it starts a fresh survey with BeginSurvey(true)
        /// instead of leaving the screen.
        /// </summary>
        public void SuccessOkSurvey()
        {
            try
            {
                Logging.Instance.LogMessage("SurveyUI: SuccessOKSurvey started");
                AutoSendResponses();
                Locator.Survey.InterviewData = string.Empty;
                BeginSurvey(true);
            }
            catch (Exception ex)
            {
                Logging.Instance.LogMessage("Exception in SuccessOKSurvey: " + ex.ToString());
            }
        }

        /// <summary>
        /// Clicks the first element named 'submit', then 'Submit', then 'next', stopping at the
        /// first name that exists. The bare return statements are valid only because RunJavascript
        /// wraps the script in a function.
        /// </summary>
        public void AutoSubmit()
        {
            Logging.Instance.LogMessage("Autosubmit");
            string js = "var elements = document.getElementsByName('submit'); if(elements.length>0) {elements[0].click(); return;}     elements = document.getElementsByName('Submit'); if(elements.length>0) {elements[0].click(); return;}     elements = document.getElementsByName('next');   if(elements.length>0) {elements[0].click(); return;} ";
            RunJavascript(js);
        }

        /// <summary>
        /// The order matters. The placeholder page shows until the server responds, and the
        /// handlers and scripting object are in place before BeginSurvey navigates. The back button
        /// is offered only outside kiosk mode.
        /// </summary>
        public SurveyUI(MainWindow mainwindow) : base(mainwindow)
        {
            InitializeComponent();
            webview.NavigateToString("<html><head></head><body>Loading Survey....</body></html>");
            SetUseBack(!Settings.Instance.KioskMode);
            ShowKioskModeButton(true);
            Logging.Instance.LogMessage("---------------------------");
            Logging.Instance.LogMessage("SurveyUI");
            Logging.Instance.LogMessage("---------------------------");
            SetCallbacks();
            nResponseOn = Settings.Instance.SyncNoResponses;
            webview.ObjectForScripting = new ObjectForScriptingHelper(this);
            BeginSurvey(true);
            if (Settings.Instance.DemoMode)
            {
                MessageDemoSurvey();
            }
        }

        protected override void ControlLoaded(object sender, RoutedEventArgs e)
        {
            base.ControlLoaded(sender, e);
            webview.Focus();
        }

        /// <summary>
        /// Escape leaves kiosk mode unless MainWindow disables it. Any other key counts as activity
        /// and restarts the idle clock.
        /// </summary>
        private void BaseControl_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape && !MainWindow.bDisableEscape)
            {
                NormalMode();
                return;
            }
            MouseHook.ResetStartTime();
        }

        /// <summary>
        /// In kiosk mode, or when the back bar is hidden, the negative top margin pulls the web
        /// view up over the header by its returned height, so the survey fills the space.
        /// </summary>
        public override void InitialiseControl()
        {
            base.InitialiseControl();
            mainwindow.StoreScreenState();
            if (Settings.Instance.KioskMode)
            {
                MinMaxHandler.KioskMode = true;
            }
            if (Settings.Instance.KioskMode || MainWindow.FullScreen)
            {
                mainwindow.ScreenToMaximised(false);
            }
            if (Settings.Instance.KioskMode || MainWindow.bHideBackBar)
            {
                double headerHeight = mainwindow.KioskMode();
                webview.Margin = new Thickness(0.0, -headerHeight, 0.0, 0.0);
            }
            webview.LoadCompleted += webview_LoadCompleted;
        }

        /// <summary>
        /// Stores the window state before maximising, so that NormalMode can later restore either
        /// maximised or normal.
        /// </summary>
        public override void KioskMode()
        {
            MinMaxHandler.KioskMode = true;
            mainwindow.StoreScreenState();
            mainwindow.ScreenToMaximised(false);
            double headerHeight = mainwindow.KioskMode();
            webview.Margin = new Thickness(0.0, -headerHeight, 0.0, 0.0);
            webview.Focus();
            base.KioskMode();
        }

        /// <summary>
        /// Clears the negative top margin set by KioskMode and InitialiseControl, so the header is
        /// visible again.
        /// </summary>
        public override void NormalMode()
        {
            base.NormalMode();
            MinMaxHandler.KioskMode = false;
            mainwindow.CancelKioskMode();
            if (mainwindow.WindowState == WindowState.Maximized)
            {
                mainwindow.ScreenToMaximised(false);
            }
            else
            {
                mainwindow.ScreenToNormal();
            }
            webview.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
            webview.Focus();
        }

        public override void HiddenScreen()
        {
            base.HiddenScreen();
        }

        protected void RemoveFullScreen()
        {
            mainwindow.CancelKioskMode();
        }

        /// <summary>
        /// Three cases. A closing pop tears the screen down. A return from the site-id screen
        /// resumes the running survey with BeginSurvey(false) and marks EnteringFrom as Self so
        /// that later pops do not resume again. Any other return clears Data.
        /// </summary>
        public override void PoppedScreen(bool bClosing)
        {
            base.PoppedScreen(bClosing);
            ShowKioskModeButton(true);
            if (bClosing)
            {
                CloseDown();
                return;
            }
            if (Locator.Survey.EnteringFrom == Screen.SiteId)
            {
                BeginSurvey(false);
                Locator.Survey.EnteringFrom = Screen.Self;
                return;
            }
            Data = null;
        }

        /// <summary>
        /// Leaves at once only from an untouched first page. Otherwise the user must confirm
        /// discarding the case, and a cancel resumes the timer with a fresh idle start. Returns
        /// false on every path.
        /// </summary>
        public override bool Back_Click()
        {
            WebServer.PauseTimer.Pause();
            if (Locator.Survey.OnPageOne && !Touched)
            {
                Back();
            }
            else if (MessageBox.ShowMessageWithCancel(SymeMex.Localisation.Resources.SurveyDiscardCase) == MessageBoxResult.OK)
            {
                Back();
            }
            else
            {
                RestartTimer();
            }
            return false;
        }

        /// <summary>
        /// Blanks the page before stopping the local server, so the view no longer points at it.
        /// The manage-partials screen is added only when saved partials exist for this survey
        /// folder.
        /// </summary>
        protected override void Back()
        {
            webview.NavigateToString("<html></html>");
            WebServer.MobileServer.Instance.Stop();
            if (Locator.Partials.HasPartials(Locator.Survey.Surveyfoldername))
            {
                AddManagePartialsScreen();
            }
            else
            {
                RemoveManagePartialsScreen();
            }
            CloseDown();
            PopScreen();
        }

        /// <summary>
        /// Measured in DateTime ticks, because tick subtracts it from DateTime.Now.Ticks.
        /// </summary>
        public long StartTime
        {
            get
            {
                return MouseHook.StartTime;
            }
        }

        /// <summary>
        /// The dialog is shown through the dispatcher because this is reached from the timer tick.
        /// OK and Cancel lead to TimeoutOk and TimeoutCancel.
        /// </summary>
        private void ShowTimeoutMessage()
        {
            DispatchAdapter.Invoke(delegate
            {
                MessageBox.ShowTimeoutMessage(TimeoutOk, TimeoutCancel);
            });
        }

        public void ResetStartTime()
        {
            MouseHook.ResetStartTime();
        }

        private bool Touched
        {
            get
            {
                return MouseHook.Touched;
            }
            set
            {
                MouseHook.Touched = value;
            }
        }

        private bool NoTick
        {
            get
            {
                return false;
            }
        }

        public void StartSurveyTimer(object sender, EventArgs e)
        {
            Logging.Instance.LogMessage("Entering Base StartSurveyTimer");
            StartTimer();
        }

        protected void RunJavascriptEvent(object sender, RunJavascriptEventArgs e)
        {
            RunJavascript(e.Script, e.Touched);
        }

        protected void HandleClickEvent(object sender, HandleClickEventArgs e)
        {
            HandleClick(e.SelectionId);
        }
        
        /// <summary>
        /// Routes a click by prefix in the order upload, remove, signature save. The first prefix
        /// that matches wins, and a selection matching none is ignored.
        /// </summary>
        public void HandleClick(string selection)
        {
            if (selection.StartsWith(EnumHandler.GetStringValue(MediaClickOptions.Upload), StringComparison.CurrentCulture))
            {
                HandleFileUploadClick(selection);
                return;
            }
            if (selection.StartsWith(EnumHandler.GetStringValue(MediaClickOptions.Remove), StringComparison.CurrentCulture))
            {
                HandleMediaFileDeletion(selection);
                return;
            }
            if (selection.StartsWith(EnumHandler.GetStringValue(MediaClickOptions.SignatureSave), StringComparison.CurrentCulture))
            {
                HandleSignatureSave(selection);
            }
        }

        /// <summary>
        /// Reads the selection as underscore-separated fields: field 1 is the image data and field
        /// 2 the field name, which keys the attachment with "_1". For example, field 2 "sig" gives
        /// the key "sig_1". An existing key reuses its file, so a repeated save overwrites it
        /// instead of creating a second file.
        /// </summary>
        private void HandleSignatureSave(string selection)
        {
            string[] fields = selection.Split('_');
            string dataUrl = fields[1];
            string attachmentKey = fields[2] + "_1";

            string signatureFile;
            if (Locator.Survey.Attachments.ContainsKey(attachmentKey))
            {
                signatureFile = Locator.Survey.Attachments[attachmentKey];
            }
            else
            {
                signatureFile = Path.Combine(Utils.Locator.Survey.AttachmentsSavePath(), "Signature" + Guid.NewGuid() + ".png");
            }

            // Empty data means the signature was cleared, so the file and its attachment entry are
            // both removed.
            if (dataUrl == string.Empty)
            {
                if (File.Exists(signatureFile))
                {
                    File.Delete(signatureFile);
                }
                if (Utils.Locator.Survey.Attachments.ContainsKey(attachmentKey))
                {
                    Utils.Locator.Survey.Attachments.Remove(attachmentKey);
                    return;
                }
            }
            else
            {
                // Drops a fixed 22-character header before the base64 payload. FromBase64String
                // throws if what remains is not valid base64.
                byte[] bytes = Convert.FromBase64String(dataUrl.Remove(0, 22));
                File.WriteAllBytes(signatureFile, bytes);
                if (!Utils.Locator.Survey.Attachments.ContainsKey(attachmentKey))
                {
                    Utils.Locator.Survey.Attachments.Add(attachmentKey, signatureFile);
                }
            }
        }

        /// <summary>
        /// The timer stays paused while the picker runs. It is restarted with a fresh idle start
        /// only after the asynchronous upload handling completes.
        /// </summary>
        public void HandleFileUploadClick(string selection)
        {
            WebServer.PauseTimer.Pause();
            Console.WriteLine("SurveyUI.HandleFileUploadClick. selection = " + selection);

            FileSelection.ParseUploadClass(selection);

            DispatchAdapter.Invoke(async () =>
            {
                await HandleFileUploadClickAsync(this, selection);
                RestartTimer();
            });
        }

        /// <summary>
        /// Parsing the selection first fills the media data that DeleteCurrentFile reads if the
        /// user answers Yes.
        /// </summary>
        public void HandleMediaFileDeletion(string selection)
        {
            Console.WriteLine("SurveyUI.HandleMediaFileDeletion. selection = " + selection);
            FileSelection.ParseUploadClass(selection);
            DispatchAdapter.Invoke(delegate
            {
                MessageBox.ShowMessageWithYesNo(SymeMex.Localisation.Resources.MediaDeleteFile, DeleteCurrentFile, null);
            });
        }

        /// <summary>
        /// Pauses the idle check while the demo-mode message is shown, then resumes it.
        /// </summary>
        public void MessageDemoSurvey()
        {
            WebServer.PauseTimer.Pause();
            MessageBox.ShowErrorMessage(SymeMex.Localisation.Resources.SurveyDemoModeMessage);
            WebServer.PauseTimer.Continue();
        }

        /// <summary>
        /// Shows the demo message in place of a submit, then either leaves the screen (close-after)
        /// or restarts a blank survey, deleting its attachment files.
        /// </summary>
        protected void DemoSurveySubmit(object sender, EventArgs e)
        {
            MessageDemoSurvey();
            if (Locator.Survey.CloseAfter)
            {
                ErrorOkSurvey();
                return;
            }
            ResetOkSurvey();
        }

        protected void MessageDemoSurvey(object sender, EventArgs e)
        {
            MessageDemoSurvey();
        }

        /// <summary>
        /// The old save file is deleted first. No message is shown when the type is none, when a
        /// custom message is empty, or during an automatic submit; the follow-up then runs at once.
        /// Otherwise the timer is paused and the follow-up runs from the message's OK.
        /// </summary>
        public void SuccessSurvey(object sender, EventArgs e)
        {
            SurveySaveFile.Delete();
            if (Settings.Instance.SubmitMessageType == SubmitMessage.eNone || (Settings.Instance.SubmitMessageType == SubmitMessage.eCustom && string.IsNullOrEmpty(Settings.Instance.SubmitMessage)) || (Locator.Survey.UseAutoSubmit && Locator.Survey.OnAutoSubmit))
            {
                if (!Locator.Survey.CloseAfter)
                {
                    SuccessOkSurvey();
                    return;
                }
                SuccessOkCloseSurvey();
                return;
            }
            else
            {
                WebServer.PauseTimer.Pause();
                string message = SymeMex.Localisation.Resources.SubmitMessageDefault;
                if (Settings.Instance.SubmitMessageType == SubmitMessage.eCustom)
                {
                    message = Settings.Instance.SubmitMessage;
                }
                if (!Locator.Survey.CloseAfter)
                {
                    MessageBox.ShowMessage(message, SuccessOkSurvey);
                    return;
                }
                MessageBox.ShowMessage(message, SuccessOkCloseSurvey);
                return;
            }
        }

        /// <summary>
        /// The timer is paused, and OK on the error leaves the survey screen through Back.
        /// </summary>
        public void ErrorSurvey(object sender, EventArgs e)
        {
            WebServer.PauseTimer.Pause();
            MessageBox.ShowErrorMessage(SymeMex.Localisation.Resources.SurveyErrorMessage, ErrorOkSurvey);
        }

        public void ErrorOkSurvey()
        {
            Back();
        }

        /// <summary>
        /// Resets the idle start before the base timer starts, so elapsed time counts from now and
        /// not from an earlier activity.
        /// </summary>
        public override void StartTimer()
        {
            Logging.Instance.LogMessage("Survey Window: entered StartTimer");
            ResetStartTime();
            base.StartTimer();
        }

        public void StopSurveyTimer(object sender, EventArgs e)
        {
            StopTimer();
        }

        /// <summary>
        /// Setting ShowingTimeout before showing the dialog keeps later ticks from opening it
        /// again.
        /// </summary>
        private void RunShowTimeout()
        {
            WebServer.PauseTimer.Pause();
            InTimeout = TimeoutPhase.ShowingTimeout;
            ShowTimeoutMessage();
        }

        /// <summary>
        /// On timeout, a survey past its first page is submitted as a partial if SubmitPartial is
        /// set. The survey then counts toward auto-sync and restarts blank, which also resets
        /// InTimeout.
        /// </summary>
        public void TimeoutOk()
        {
            WebServer.PauseTimer.Pause();
            Logging.Instance.LogMessage("Survey Window: TimeoutOk started");
            Logging.Instance.LogMessage("Timeout OK");
            if (Locator.Survey.SubmitPartial && !Locator.Survey.OnPageOne)
            {
                Logging.Instance.LogMessage("Submitting survey " + Locator.Survey.Surveyfilename + " after timeout.");
                Locator.Survey.SubmitSurvey();
            }
            AutoSendResponses();
            Logging.Instance.LogMessage("Survey Window: TimeoutOk - about to BeginSurvey");
            Locator.Survey.InterviewData = string.Empty;
            BeginSurvey(true);
        }

        /// <summary>
        /// Returns to waiting with a fresh idle start, so the full timeout must pass again before
        /// the dialog reappears.
        /// </summary>
        public void TimeoutCancel()
        {
            Logging.Instance.LogMessage("Timeout Cancel");
            ResetStartTime();
            InTimeout = TimeoutPhase.WaitingforTimeout;
            WebServer.PauseTimer.Continue();
        }

        /// <summary>
        /// Removes the attachment file and its entry for the current media field. If the stored
        /// name is already an absolute path, Path.Combine returns it unchanged.
        /// </summary>
        private void DeleteCurrentFile()
        {
            WebServer.PauseTimer.Pause();
            if (Locator.Survey.Attachments.ContainsKey(Locator.Survey.MediaData.FieldId))
            {
                string fileName = Locator.Survey.Attachments[Locator.Survey.MediaData.FieldId];
                File.Delete(Path.Combine(Utils.Locator.Survey.AttachmentsSavePath(), fileName));
                Locator.Survey.Attachments.Remove(Locator.Survey.MediaData.FieldId);
                if (AppData.Platform != SymeMex.Platform.DeviceType.WPF)
                {
                    Locator.Microphone.FilePath = string.Empty;
                }
            }
            // Builds a script that clears the field and removes its thumbnail, remove button and
            // info label. The ids come from MediaData; for example, FieldName "photo" with an
            // Image upload gives a remove button id of the Remove prefix plus "_image_photo". Each
            // removal checks first that the element exists.
            string script = "var ctrl = document.getElementById('" + Locator.Survey.MediaData.FieldId + "'); ";
            script += "if (ctrl) { ctrl.value = ''; }  ";
            script = script + "var oldImg = document.getElementById('" + Locator.Survey.MediaData.FieldName + "_thumbnail'); ";
            script += "if (oldImg) { oldImg.parentNode.removeChild(oldImg);} ";
            script = script + "var removeButton = document.getElementById('" + EnumHandler.GetStringValue(MediaClickOptions.Remove) + "_" + Locator.Survey.MediaData.TypeOfUpload.ToString().ToLower() + "_" + Locator.Survey.MediaData.FieldName + "'); ";
            script += "if (removeButton) { removeButton.parentNode.removeChild(removeButton);} ";
            script = script + "var oLabel = document.getElementById('" + Locator.Survey.MediaData.FieldName + "_info_label'); ";
            script += "if (oLabel) { oLabel.parentNode.removeChild(oLabel);} ";
            DispatchAdapter.Invoke(delegate ()
            {
                RunJavascript(script);
            });
            // Media data is cleared once the delete script is queued, since its field values are
            // already built into the script.
            Locator.Survey.MediaData = null;
            Logging.Instance.LogMessage("Calling StartTimer from DeleteCurrentFile");
            RestartTimer();
        }

        /// <summary>
        /// Runs only when a running timeout or auto-submit is configured, and never while
        /// PauseTimer is paused. Ticks are 100 ns, so dividing by 10,000,000 gives seconds; for
        /// example, 450,000,000 ticks is 45 s.
        /// </summary>
        protected override void tick(object source, System.Timers.ElapsedEventArgs e)
        {
            if (Utils.Locator.Survey.TimeoutRunningSurvey != 0 || Utils.Locator.Survey.UseAutoSubmit)
            {
                bool checkTimeouts = true;
                if (NoTick)
                {
                    checkTimeouts = false;
                }
                if (WebServer.PauseTimer.GetPaused())
                {
                    checkTimeouts = false;
                }
                if (checkTimeouts)
                {
                    long elapsedSeconds = (DateTime.Now.Ticks - StartTime) / 10000000L;
                    // On an auto-submit page only the auto-submit timeout applies, and the running
                    // timeout is not checked there.
                    if (Locator.Survey.UseAutoSubmit && Locator.Survey.OnAutoSubmit)
                    {
                        Logging.Instance.LogMessage("HTMLDisplay:tick: attempting autosubmit.");
                        if (elapsedSeconds > Locator.Survey.TimeoutAutoSubmitSurvey)
                        {
                            InTimeout = TimeoutPhase.ShowingTimeout;
                            AutoSubmit();
                            return;
                        }
                    }
                    else if (Locator.Survey.TimeoutRunningSurvey != 0 && elapsedSeconds > Locator.Survey.TimeoutRunningSurvey && (!Utils.Locator.Survey.OnPageOne || Touched) && InTimeout != TimeoutPhase.ShowingTimeout)
                    {
                        Logging.Instance.LogMessage("HTMLDisplay:tick: All conditions met, about to runTimeout");
                        RunShowTimeout();
                    }
                }
            }
        }

        /// <summary>
        /// Restarts the idle clock and resumes the paused tick checks together.
        /// </summary>
        public void RestartTimer()
        {
            ResetStartTime();
            WebServer.PauseTimer.Continue();
        }

        /// <summary>
        /// Counts down one completed survey. For example, with SyncNoResponses 3, the third
        /// completion starts a background upload and resets the counter to 3. When the battery is
        /// below the threshold, the counter is not reset, so every following completion tries
        /// again.
        /// </summary>
        private void AutoSendResponses()
        {
            if (Settings.Instance.AutoSendResponses)
            {
                this.nResponseOn--;
                if (this.nResponseOn <= 0)
                {
                    int batteryPercent = Settings.Instance.BatteryPercent;
                    int batterylevel = this.GetBatterylevel();
                    Logging.Instance.LogMessage("BATTERY LEVEL:" + batterylevel.ToString() + "    " + batteryPercent.ToString());
                    if (batterylevel < batteryPercent)
                    {
                        Logging.Instance.LogMessage("Not syncing as battery too low.");
                    }
                    else
                    {
                        Task.Run(delegate ()
                        {
                            ResultsUploadService.SendResults(Locator.Sync.TokenSource.Token);
                        });
                        this.nResponseOn = Settings.Instance.SyncNoResponses;
                    }
                }
            }
        }

        /// <summary>
        /// Deletes every attachment file of the abandoned interview, then starts a new blank
        /// survey.
        /// </summary>
        public void ResetOkSurvey()
        {
            Logging.Instance.LogMessage("SurveyUI: ResetOKSurvey started");
            foreach (KeyValuePair<string, string> attachment in Locator.Survey.Attachments)
            {
                File.Delete(attachment.Value);
            }
            Locator.Survey.InterviewData = string.Empty;
            BeginSurvey(true);
        }

        /// <summary>
        /// Wraps the script in an immediately invoked function so that it may use return, then runs
        /// it through eval in the page. The delegate assigns result, and the method returns
        /// whatever result holds when Invoke returns.
        /// </summary>
        public string RunJavascript(string js)
        {
            string result = string.Empty;
            DispatchAdapter.Invoke(delegate
            {
                js = "javascript:(function() { " + js + "})()";
                result = (string)webview.InvokeScript("eval", new object[] { js });
            });
            return result;
        }

        public string RunJavascript(string js, bool bSetTouched)
        {
            return RunJavascript(js);
        }

        /// <summary>
        /// Resets the timeout phase, touch flag, pause count and idle start before navigating, so
        /// the new page starts with a clean idle state. The server's Start result only selects
        /// which line is logged. The hasPartial query is added when the survey has a saved partial.
        /// </summary>
        public void BeginSurvey(bool bRestartingSurvey)
        {
            InTimeout = TimeoutPhase.WaitingforTimeout;
            Touched = false;
            Locator.Survey.TimerPauseCount = 0;
            ResetStartTime();
            if (WebServer.MobileServer.Instance.Start(bRestartingSurvey))
            {
                Logging.Instance.LogMessage("START SURVEY");
            }
            else
            {
                Logging.Instance.LogMessage("CONTINUE SURVEY");
            }
            string partialQuery = Locator.Survey.HasPartial ? "?hasPartial=1" : string.Empty;
            string url = "http://localhost:" + WebServer.CsHTTPServer.portNum.ToString();
            // A random path segment between 1 and 64999 (the upper bound is exclusive) makes each
            // navigation's address different from the last; the flag's query follows it.
            url = url + "/" + RandomNumber(1, 65000).ToString() + partialQuery;
            Logging.Instance.LogMessage("NAVIGATE:" + url);
            webview.Navigate(new Uri(url));
        }

        /// <summary>
        /// Asks before abandoning. OK deletes the attachments and restarts, and a cancel resumes
        /// the paused timer.
        /// </summary>
        public void ResetSurvey(object sender, EventArgs e)
        {
            WebServer.PauseTimer.Pause();
            if (MessageBox.ShowMessageWithCancel(SymeMex.Localisation.Resources.SurveyAbandonMessage) == MessageBoxResult.OK)
            {
                ResetOkSurvey();
                return;
            }
            WebServer.PauseTimer.Continue();
        }

        /// <summary>
        /// Returns a value from min up to, but not including, max.
        /// </summary>
        private int RandomNumber(int min, int max)
        {
            Random random = new Random();
            return random.Next(min, max);
        }

        public void MessageSurvey(string strMessage)
        {
            WebServer.PauseTimer.Pause();
            MessageBox.ShowErrorMessage(strMessage);
        }

        /// <summary>
        /// Stops the idle timer while the file selection runs. Exceptions are written to the
        /// console and swallowed, so the caller still restarts the timer.
        /// </summary>
        public async Task HandleFileUploadClickAsync(ISurveyUI surveyUI, string selection)
        {
            try
            {
                StopTimer();
                FileSelection.HandleFileUploadClick(surveyUI, selection);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception caught in SelectPicture " + ex.ToString());
            }
        }

        /// <summary>
        /// A survey that already has a save name opens the dialog in rename mode with that name.
        /// Otherwise a new name is generated for the survey folder.
        /// </summary>
        public void ShowSavePartialSurveyDialog(object sender, EventArgs e)
        {
            WebServer.PauseTimer.Pause();

            string partialName;
            bool renameExistingPartial;
            if (!string.IsNullOrWhiteSpace(Locator.Survey.PartialSaveName))
            {
                partialName = Locator.Survey.PartialSaveName;
                renameExistingPartial = true;
            }
            else
            {
                partialName = Locator.Partials.CreateNewPartialName(Locator.Survey.Surveyfoldername);
                renameExistingPartial = false;
            }
            SavePartialDialog savePartialDialog = new SavePartialDialog(partialName, renameExistingPartial);
            bool? dialogResult = savePartialDialog.ShowDialog();
            // Only an explicit true saves. A false or null dialog result lets the timer go on.
            if (dialogResult == true)
            {
                Locator.Survey.PartialSaveName = savePartialDialog.PartialName;
                SavePartialAndClose();
            }
            else
            {
                WebServer.PauseTimer.Continue();
            }
        }

        /// <summary>
        /// WaitingforTimeout lets tick raise the timeout dialog. ShowingTimeout holds it off until
        /// TimeoutCancel or BeginSurvey sets it back.
        /// </summary>
        public enum TimeoutPhase
        {
            WaitingforTimeout,
            ShowingTimeout
        }
    }
}
