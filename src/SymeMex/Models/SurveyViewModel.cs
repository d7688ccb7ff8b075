using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using CyveNex;
using SolvaTix;
using SymeMex.Operations.Commands;
using WebServer;

namespace SymeMex.Models
{
    /// <summary>
    /// The survey being taken: which survey, its timeouts, the running interview (answers state,
    /// attachments, partial save) and the events the survey screen handles. MobileServer feeds it
    /// the page's posts.
    /// </summary>
    public class SurveyViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts every response block in the responses file the results upload reads.
        /// </summary>
        private const string BLOCK_START = "<ENCRYPT><DATA>***START SURVEY DATA***";

        public event EventHandler ShowSiteId;
        public event EventHandler DemoSurveySubmit;
        public event EventHandler StartTimer;
        public event EventHandler StopTimer;
        public event EventHandler ErrorSurvey;
        public event EventHandler SuccessSurvey;
        public event EventHandler ResetSurvey;
        public event EventHandler ShowSavePartialSurveyDialog;
        public event EventHandler<RunJavascriptEventArgs> RunJavascript;
        public event EventHandler<HandleClickEventArgs> HandleClick;

        public SurveyViewModel()
        {
            SiteId = string.Empty;
            Finish();
        }

        #region The survey

        /// <summary>
        /// Full path of the folder holding the survey file.
        /// </summary>
        public string Surveyfoldername { get; set; }

        public string Surveyfilename { get; set; }

        /// <summary>
        /// Leave the survey after one submit instead of starting a new interview (-c).
        /// </summary>
        public bool CloseAfter { get; set; }

        /// <summary>
        /// Submit what was answered when the idle timeout ends an interview past page one.
        /// </summary>
        public bool SubmitPartial { get; set; }

        /// <summary>
        /// Idle seconds before the timeout prompt; 0 is no timeout.
        /// </summary>
        public int TimeoutRunningSurvey { get; set; }

        public bool UseAutoSubmit { get; set; }

        /// <summary>
        /// Idle seconds on the submit page before it is submitted.
        /// </summary>
        public int TimeoutAutoSubmitSurvey { get; set; }

        /// <summary>
        /// Dialogs holding the idle timer (WebServer.PauseTimer).
        /// </summary>
        public int TimerPauseCount { get; set; }

        #endregion

        #region The interview

        /// <summary>
        /// The page's state: its answers and page number as URL-encoded pairs.
        /// </summary>
        public string InterviewData { get; set; }

        public AttachmentsDict<string, string> Attachments { get; set; }

        public MediaData MediaData { get; set; }

        public bool OnPageOne { get; set; }

        /// <summary>
        /// The current page is the one with the submit button.
        /// </summary>
        public bool OnAutoSubmit { get; set; }

        public Screen EnteringFrom { get; set; }

        public string SiteId { get; set; }

        /// <summary>
        /// The interview continues a partial save (the page is opened with ?hasPartial=1).
        /// </summary>
        public bool HasPartial { get; set; }

        public string PartialSaveName { get; set; }

        private Guid responseId;

        private DateTime started;

        #endregion

        /// <summary>
        /// Chooses the survey to run, given its folder and its .msf (a name or path under that folder).
        /// Timeouts come from the survey's own settings when Settings.UseSurveySettings, else from
        /// the app's settings.
        /// </summary>
        public void SetupSurvey(string folder, string msf)
        {
            // A survey known only by its partial saves has no survey file.
            string file = Path.Combine(folder, msf ?? string.Empty);
            Surveyfoldername = string.IsNullOrEmpty(msf) ? folder : Path.GetDirectoryName(file);
            Surveyfilename = string.IsNullOrEmpty(msf) ? string.Empty : Path.GetFileName(file);
            Finish();
            SiteId = string.Empty;
            CloseAfter = false;
            SubmitPartial = Settings.Instance.SubmitPartial;
            if (Settings.Instance.UseSurveySettings)
            {
                TimeoutRunningSurvey = SurveySetting(file, "timeout");
                TimeoutAutoSubmitSurvey = SurveySetting(file, "autosubmit");
                UseAutoSubmit = TimeoutAutoSubmitSurvey > 0;
            }
            else
            {
                TimeoutRunningSurvey = Settings.Instance.UseIdleTimeout ? Settings.Instance.IdleTimeout : 0;
                UseAutoSubmit = Settings.Instance.AutoSubmitLast;
                TimeoutAutoSubmitSurvey = Settings.Instance.AutoSubmitTime;
            }
        }

        /// <summary>
        /// A number from the survey file's "name: value" lines before its first page; 0 when absent.
        /// </summary>
        private static int SurveySetting(string file, string name)
        {
            int value = 0;
            if (File.Exists(file))
            {
                foreach (string line in File.ReadLines(file).TakeWhile(l => l.Trim() != "page" && !l.StartsWith("page ")))
                {
                    if (line.StartsWith(name + ":", StringComparison.OrdinalIgnoreCase))
                    {
                        int.TryParse(line.Substring(name.Length + 1).Trim(), out value);
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Begins an interview: a new response id and start time. An interview with no saved state
        /// starts with no attachments and no partial to continue.
        /// </summary>
        internal void StartInterview()
        {
            responseId = Guid.NewGuid();
            started = DateTime.Now;
            OnPageOne = true;
            OnAutoSubmit = false;
            if (string.IsNullOrEmpty(InterviewData))
            {
                Attachments = new AttachmentsDict<string, string>();
                HasPartial = false;
                PartialSaveName = string.Empty;
            }
        }

        /// <summary>
        /// Clears the interview when the survey screen closes; the chosen survey stays.
        /// </summary>
        public void Finish()
        {
            InterviewData = string.Empty;
            Attachments = new AttachmentsDict<string, string>();
            MediaData = null;
            HasPartial = false;
            PartialSaveName = string.Empty;
            OnPageOne = true;
            OnAutoSubmit = false;
            EnteringFrom = Screen.Self;
        }

        /// <summary>
        /// Acts on a navigation code the page posted (WebServer.InterviewerCodes). Moving between
        /// pages only keeps the state, which the server has already stored.
        /// </summary>
        internal void Navigate(int code)
        {
            switch (code)
            {
                case InterviewerCodes.ID_NAVIGATE_CLOSE:
                    if (Settings.Instance.DemoMode)
                    {
                        Raise(DemoSurveySubmit);
                    }
                    else
                    {
                        Raise(SubmitSurvey(true) ? SuccessSurvey : ErrorSurvey);
                    }
                    break;
                case InterviewerCodes.ID_NAVIGATE_SAVE:
                    Raise(ShowSavePartialSurveyDialog);
                    break;
                case InterviewerCodes.ID_NAVIGATE_RESET:
                    Raise(ResetSurvey);
                    break;
                case InterviewerCodes.ID_NAVIGATE_USER_ID:
                case InterviewerCodes.ID_NAVIGATE_SYSTEM_ID:
                case InterviewerCodes.ID_NAVIATE_USER_AND_SYSTEM_IDS:
                case InterviewerCodes.ID_NAVIGATE_INTERVIEWER_ID:
                case InterviewerCodes.ID_NAVIGATE_INTERVIEWER_AND_USER_IDS:
                case InterviewerCodes.ID_NAVIGATE_INTERVIEWER_AND_SYSTEM_IDS:
                case InterviewerCodes.ID_NAVIGATE_ALL_THREE_IDS:
                    Raise(ShowSiteId);
                    break;
                case InterviewerCodes.ID_NAVIGATE_ERROR:
                case InterviewerCodes.ID_NAVIGATE_QUOTA_FAILED:
                case InterviewerCodes.ID_NAVIGATE_LOAD_DATA_FAILED:
                case InterviewerCodes.ID_NAVIGATE_LOAD_RAW_FAILED:
                case InterviewerCodes.ID_NAVIGATE_FILE_NOT_FOUND:
                case InterviewerCodes.ID_NAVIGATE_FILE_TOO_LARGE:
                case InterviewerCodes.ID_NAVIGATE_NOT_A_SURVEY_FILE:
                case InterviewerCodes.ID_NAVIGATE_INVALID_PUBLISH_TYPE:
                case InterviewerCodes.ID_NAVIGATE_OLD_SURVEY:
                case InterviewerCodes.ID_NAVIGATE_QUOTAS_FULL:
                case InterviewerCodes.ID_NAVIGATE_INVALID_QUESTION:
                case InterviewerCodes.ID_NAVIGATE_FATAL_ERROR:
                case InterviewerCodes.ID_NAVIGATE_DISPLAY_ERROR:
                    Logging.Instance.LogMessage("Survey " + Surveyfilename + " reported error code " + code.ToString());
                    Raise(ErrorSurvey);
                    break;
            }
        }

        /// <summary>
        /// Stores the interview as answered so far (the idle timeout's partial submit).
        /// </summary>
        public bool SubmitSurvey()
        {
            return SubmitSurvey(false);
        }

        /// <summary>
        /// Appends one response block to responses.txt in the survey folder, adds the attachment
        /// paths to attachments.txt, records a Completed statistic and removes the partial save the
        /// interview came from.
        /// </summary>
        private bool SubmitSurvey(bool complete)
        {
            try
            {
                string surveyName = FolderHelper.Name(Surveyfoldername);
                if (string.IsNullOrWhiteSpace(surveyName))
                {
                    surveyName = Path.GetFileName(Surveyfoldername);
                }
                string user = UsersData.Instance.LoggedInUserName();
                // Values are URL-encoded, so no answer can contain a block marker or a line break.
                StringBuilder block = new StringBuilder(BLOCK_START + "\r\n");
                block.Append("survey=" + HttpUtility.UrlEncode(surveyName) + "\r\n");
                block.Append("file=" + HttpUtility.UrlEncode(Surveyfilename) + "\r\n");
                block.Append("response=" + responseId.ToString() + "\r\n");
                block.Append("user=" + HttpUtility.UrlEncode(user) + "\r\n");
                block.Append("siteid=" + HttpUtility.UrlEncode(SiteId) + "\r\n");
                block.Append("device=" + DeviceId.Instance.GetDeviceId() + "\r\n");
                block.Append("started=" + started.ToString("s") + "\r\n");
                block.Append("finished=" + DateTime.Now.ToString("s") + "\r\n");
                block.Append("status=" + (complete ? "complete" : "partial") + "\r\n");
                NameValueCollection answers = HttpUtility.ParseQueryString(InterviewData ?? string.Empty);
                foreach (string key in answers.AllKeys.Where(k => k != null))
                {
                    block.Append(HttpUtility.UrlEncode(key) + "=" + HttpUtility.UrlEncode(answers[key]) + "\r\n");
                }
                File.AppendAllText(Path.Combine(Surveyfoldername, Constants.RESPONSES_FILE), block.ToString());
                if (Attachments.Count > 0)
                {
                    File.AppendAllLines(Path.Combine(Surveyfoldername, Constants.ATTACHMENTS_FILE), Attachments.Values);
                }
                StatsFile.SetCompleted(responseId, surveyName, user);
                Logging.Instance.LogMessage("Stored response " + responseId.ToString() + " of " + surveyName);
                SurveySaveFile.Delete();
                InterviewData = string.Empty;
                Attachments = new AttachmentsDict<string, string>();
                return true;
            }
            catch (Exception e)
            {
                Logging.Instance.LogMessage("Exception storing the response of " + Surveyfilename + ": " + e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Writes the running interview as the partial save PartialSaveName.
        /// </summary>
        public bool SavePartialsData()
        {
            try
            {
                SurveySaveFile.Save(new SurveySaveState
                {
                    CurrentUser = UsersData.Instance.LoggedInUser,
                    SurveyName = Surveyfilename,
                    SurveyFolderName = Path.GetFileName(Surveyfoldername),
                    SurveyStateData = InterviewData,
                    Attachments = Attachments,
                    PartialSaveName = PartialSaveName
                });
                Logging.Instance.LogMessage("Saved partial " + PartialSaveName + " of " + Surveyfilename);
                return true;
            }
            catch (Exception e)
            {
                Logging.Instance.LogMessage("Exception saving partial " + PartialSaveName + ": " + e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Continues a partial save: its state and attachments become the running interview.
        /// </summary>
        public void Resume(SurveySaveState state)
        {
            InterviewData = state.SurveyStateData ?? string.Empty;
            Attachments = state.Attachments ?? new AttachmentsDict<string, string>();
            PartialSaveName = state.PartialSaveName;
            HasPartial = true;
        }

        /// <summary>
        /// Folder for the running survey's attachments; demo surveys keep theirs in the data folder.
        /// </summary>
        public string AttachmentsSavePath()
        {
            string folder = Settings.Instance.DemoMode ? Path.Combine(AppData.DataFolder, "DemoAttachments") : Path.Combine(Surveyfoldername, "Attachments");
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// The onclick script, as a quoted JavaScript string, of a media button.
        /// </summary>
        public string MediaCall(MediaClickOptions option, string type, string name)
        {
            return "\"window.external.MediaClick('" + EnumHandler.GetStringValue(option) + "_" + type + "_" + name + "');\"";
        }

        /// <summary>
        /// Puts the interview's values in the page text: %SITEID% and %USER%.
        /// </summary>
        public string DoHTMLVarAdjust(string html)
        {
            return html.Replace("%SITEID%", HttpUtility.HtmlEncode(SiteId)).Replace("%USER%", HttpUtility.HtmlEncode(UsersData.Instance.LoggedInUserName()));
        }

        /// <summary>
        /// Called with each page before it shows: a page with a submit button is where auto-submit
        /// applies.
        /// </summary>
        public string DoPageAdjust(string html)
        {
            OnAutoSubmit = html.IndexOf("name=\"submit\"", StringComparison.OrdinalIgnoreCase) >= 0;
            return html;
        }

        public void DoRunJavascript(string js, bool touched)
        {
            DispatchAdapter.Invoke(() =>
            {
                RunJavascript?.Invoke(this, new RunJavascriptEventArgs(js, touched));
            });
        }

        /// <summary>
        /// A media button or signature click on a page that has no window.external to call.
        /// </summary>
        internal void DoHandleClick(string selection)
        {
            DispatchAdapter.Invoke(() =>
            {
                HandleClick?.Invoke(this, new HandleClickEventArgs(selection));
            });
        }

        /// <summary>
        /// Restarts the survey's idle timer when a survey is running.
        /// </summary>
        public void TryStartTimer()
        {
            if (MobileServer.Instance.IsRunning)
            {
                Raise(StartTimer);
            }
        }

        public void TryStopTimer()
        {
            if (MobileServer.Instance.IsRunning)
            {
                Raise(StopTimer);
            }
        }

        private void Raise(EventHandler handler)
        {
            DispatchAdapter.Invoke(() => RaiseEvent(handler));
        }
    }
}
