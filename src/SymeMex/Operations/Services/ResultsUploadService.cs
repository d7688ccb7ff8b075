/*
 * Uploads survey responses to the sync server, first for the logged-in user and, if that succeeds,
 * for every other known user. For each user it checks for a stored password and a connection. It
 * then copies responses*.txt files out of each survey folder into a Results folder, encrypting
 * survey sections when a certificate is available. Each response is zipped with its attachments
 * and email-alert files, and each zip is sent in the chunks the server reports as missing.
 * Outcomes go back as SendReply messages and as SyncModel events raised through the dispatcher.
 * The static strSurveysMissing list, locked on itself, is cleared at the start of each run, filled
 * with survey IDs the server reports missing, and drained by GetMissingSurvey.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using CyveNex;
using CyveNex.WebServices;
using SolvaTix;
using SymeMex.Localisation;
using SymeMex.Operations.Services;

namespace SymeMex.Operations.Services
{
    public class ResultsUploadService : BaseService
    {
        /// <summary>
        /// Survey IDs the server reported missing while the logged-in user's files were uploaded.
        /// All access locks the list itself; it is cleared at the start of each UploadResults and
        /// emptied one entry at a time by GetMissingSurvey.
        /// </summary>
        private static List<string> strSurveysMissing = new List<string>();
        /// <summary>
        /// Survey-start marker used by older response files; it still drives section splitting and
        /// serves as the fallback when counting responses.
        /// </summary>
        private const string SURVEY_TAG = "***START SURVEY DATA***";
        /// <summary>
        /// Counted once per response in CountResponsesInFile, and placed between the serial and the
        /// encrypted text when a section is wrapped.
        /// </summary>
        private const string DATA_TAG = "<DATA>";
        private const string ENCRYPT_TAG = "<ENCRYPT>";
        /// <summary>
        /// Gives "&lt;ENCRYPT&gt;&lt;DATA&gt;", 15 characters long: the prefix found in front of a
        /// section that is already wrapped.
        /// </summary>
        private const string BOTH_TAGS = ENCRYPT_TAG + DATA_TAG;

        #region Methods

        /// <summary>
        /// Entry point for the results step of a sync. The passed token is checked only before
        /// starting; later cancellation checks read SyncModel.TokenSource.Token instead. A
        /// cancellation ends the work without an error event, while any other exception is logged
        /// and raised as a send-results error on the dispatcher.
        /// </summary>
        internal static void SendResults(CancellationToken token)
        {
            if (token.IsCancellationRequested) { return; }

            try
            {
                // UI-bound SyncModel properties and events are always touched through
                // DispatchAdapter.Invoke in this class.
                DispatchAdapter.Invoke(() => { SyncModel.SyncLabelText = Resources.SyncLabelSendResults; });
                UploadResults(true);
            }
            catch (OperationCanceledException e)
            {
                DispatchAdapter.Invoke(() => { SyncModel.RaiseWorkEndedEvent(); });
                Logging.Instance.LogMessage("Results Upload Cancelled Exception: " + e.ToString());
            }
            catch (Exception E)
            {
                SolvaTix.Logging.Instance.LogMessage("Exception wilst uploading results: " + E.ToString());
                DispatchAdapter.Invoke(() => { SyncModel.RaiseSyncErrorEvent(Resources.SyncLabelSendResultsError); });
            }
        }

        /// <summary>
        /// True whenever SyncModel reports that no sync is running.
        /// </summary>
        private static bool TestCancelled
        {
            get { return !SyncModel.IsSyncRunning; }
        }

        /// <summary>
        /// Runs one upload pass. Only a SUCCESS reply for the logged-in user lets other users be
        /// synced and yields a results-complete message, and a connection failure yields a
        /// no-connection message. Any other reply, SURVEYMISSING included, leads to a recount of
        /// the logged-in user's Results folder: nothing left counts as complete, otherwise the
        /// failure is reported with that count. bActuallySend is only passed on to be logged.
        /// </summary>
        static private void UploadResults(bool bActuallySend)
        {
            try
            {
                // If EnumerateAUser throws, reply keeps whatever it had set before the exception,
                // or UNKNOWNFAILURE, and so leads to the recount branch.
                REPLY_CODES reply = REPLY_CODES.UNKNOWNFAILURE;
                Logging.Instance.LogMessage("UploadResults:Start");
                // Entries from an earlier run are dropped so the list reflects this pass alone.
                lock (strSurveysMissing)
                {
                    strSurveysMissing.Clear();
                }
                try
                {
                    EnumerateAUser(true, UsersData.Instance.LoggedInUser, ref reply);
                }
                catch (Exception E)
                {
                    SolvaTix.Logging.Instance.LogMessage("Upload Results error:" + E.ToString());
                }

                // Checked after the logged-in user, so a cancel stops the run before other users
                // are touched and before any completion message is sent.
                SyncModel.TokenSource.Token.ThrowIfCancellationRequested();
                if (reply == REPLY_CODES.SUCCESS)
                {
                    // Cancellation is rethrown so the outer handler can set the cancelled label;
                    // other failures while handling other users are logged and still end in the
                    // complete message.
                    try { SyncOtherUsers(bActuallySend); }
                    catch (OperationCanceledException e) {
                        throw e;
                    }
                    catch (Exception E)
                    {
                        SolvaTix.Logging.Instance.LogMessage("Upload Results error - SyncOtherUsers: " + E.ToString());
                    }
                    SendReply(SyncMessageConstants.WM_USER_RESULTS_COMPLETE, 0);
                }
                else if (reply == REPLY_CODES.CONNECTION_FAILURE)
                {
                    SendReply(SyncMessageConstants.WM_USER_RESULTS_NO_CONNECTION, 0);
                    DispatchAdapter.Invoke(() => { SyncModel.RaiseSyncErrorEvent(Resources.SyncLabelNoConnection); });
                }
                else
                {
                    // Remaining responses are counted from tags in leftover .txt files plus the
                    // counts of valid index entries, so the failure message can report how many
                    // still wait.
                    int iCount = CountResponses(Path.Combine(AppData.DataFolder, "Users",
                                                            UsersData.Instance.LoggedInUserName(),
                                                            "Results"));

                   
                    if (iCount == 0)
                    {
                        SolvaTix.Logging.Instance.LogMessage("UploadResults: No responses found.");
                        SendReply(SyncMessageConstants.WM_USER_RESULTS_COMPLETE, 0);
                    }
                    else
                    {
                        SolvaTix.Logging.Instance.LogMessage("UploadResults:Failed error code:" + reply.ToString());
                        SendReply(SyncMessageConstants.WM_USER_RESULTS_UPLOAD_FAILED, (uint)iCount);
                        DispatchAdapter.Invoke(() => { SyncModel.RaiseSyncErrorEvent(Resources.SyncLabelUploadFailed); });
                    }
                }
            }
            catch (OperationCanceledException e)
            {
                DispatchAdapter.Invoke(() => { SyncModel.SyncLabelText = Resources.SyncLabelCancelled; });
                throw e;
            }

        }

        /// <summary>
        /// Uploads the results of each known user except the current one. A user counts as current
        /// when the lower-cased path of its folder under Users equals the lower-cased customer
        /// folder, so case is ignored. Cancellation is checked before each user.
        /// </summary>
        private static void SyncOtherUsers(bool bActuallySend)
        {
            REPLY_CODES reply = REPLY_CODES.SUCCESS;
            // iterate through all users except current.
            string strUsersFolder = Path.Combine(AppData.DataFolder, "Users");
            foreach (string strKnownUser in UsersData.Instance.GetUserNames())
            {
                SyncModel.TokenSource.Token.ThrowIfCancellationRequested();
                bool bIsCurrentUser = Path.Combine(strUsersFolder,
                                                        strKnownUser).ToLower() 
                                                == 
                                       FolderHelper.CustomerFolder.ToLower();
                User userInfo = UsersData.Instance.GetUserDetails(strKnownUser);
                Logging.Instance.LogMessage("UploadResults:syncing results for " + strKnownUser + ".");
                Logging.Instance.LogMessage("UploadResults:" + strKnownUser + " is the current user? " + bIsCurrentUser.ToString() + ".");
                Logging.Instance.LogMessage("UploadResults:Actually Send = " + bActuallySend.ToString() + ".");

                if (!bIsCurrentUser)
                {
                    // ignoring the reply code for these additional users at the moment
                    EnumerateAUser(bIsCurrentUser, userInfo, ref reply);
                }
            }
        }

        /// <summary>
        /// Get a survey name from the missing surveys list to be used for requesting a survey download
        /// </summary>
        /// <returns></returns>
        public static string GetMissingSurvey()
        {
            // Removes and returns the first queued entry, so repeated calls walk the list in
            // insertion order. The entries are SurveyId strings. An empty list yields
            // string.Empty, which marks that none are left.
            string strSurveystatsName = string.Empty;
            lock (strSurveysMissing)
            {
                if (strSurveysMissing.Count > 0)
                {
                    strSurveystatsName = strSurveysMissing[0];
                    strSurveysMissing.RemoveAt(0);
                }
            }
            return strSurveystatsName;
        }

        /// <summary>
        /// A user whose details cannot be read is treated as having an empty password, which makes
        /// EnumerateAUser stop with LOGINFAILED.
        /// </summary>
        private static bool IsEmptyPassword(string strUsername)
        {
            User userInfo = new User();
            try { userInfo = UsersData.Instance.GetUserDetails(strUsername); }
            catch (Exception e) { 
                Logging.Instance.LogMessage("Exception checking IsEmptyPassword: " + e.ToString());
                return true;
            }
            return string.IsNullOrWhiteSpace(userInfo.EncryptedPassword);
        }
        
        /// <summary>
        /// Handles one user. A blank stored password gives LOGINFAILED and a null or failing
        /// connection gives CONNECTION_FAILURE, both before any file is touched. Otherwise the
        /// user's responses are moved out of each survey folder into Results and DoUpload sends
        /// them, setting reply. Returns true on those early exits, else DoUpload's result.
        /// </summary>
        static private bool EnumerateAUser(bool bPresentUser, User user, ref REPLY_CODES reply)
        {
            String strUserFolder = Path.Combine(AppData.DataFolder,
                                        "Users", user.Username);

            try {
                if (IsEmptyPassword(user.Username))
                {
                    reply = REPLY_CODES.LOGINFAILED;
                    return true;
                }
            } catch (Exception e) {
                // If the password check itself throws, the user is not stopped here and the
                // connection attempt goes ahead.
                Logging.Instance.LogMessage("EnumerateAUser: Exception checking password for  " + user.Username + ": " + e.ToString());
            }

            SyncServiceClient client = null;
            try { client = GetConnection(user.Username); }
            catch(Exception e) {
                Logging.Instance.LogMessage("EnumerateAUser: Exception whilst getting connection for user " + user.Username + ": " + e.ToString());
            }
            if (client == null)
            {
                Logging.Instance.LogMessage("UploadResults:client is null.");
                reply = REPLY_CODES.CONNECTION_FAILURE;
                return true;
            }

            Logging.Instance.LogMessage("UploadResults:client is not null.");
            String strResultsFolder = Path.Combine(strUserFolder, "Results");

            Logging.Instance.LogMessage("EnumerateAUess surveys.");
            // Copying runs before DoUpload so that this run's new responses are zipped into
            // Results and sent along with any zips left from earlier runs.
            CopyResponsesFromAllSurveys(user,
                                            Path.Combine(strUserFolder, "Surveys"),
                                            strResultsFolder);

            Logging.Instance.LogMessage("EnumerateAUser: About to actually send results.");
            return DoUpload(bPresentUser, user, strResultsFolder, client, ref reply);
        }

        /// <summary>
        /// Uploads what is in the Results folder. An empty folder is SUCCESS with nothing sent.
        /// Otherwise the reply comes from UploadResponseFiles. For the logged-in user a LOGINFAILED
        /// reply sends a login-failed message carrying the pending count. Returns false once a
        /// login-failed or no-connection message has been sent, else true.
        /// </summary>
        private static bool DoUpload(bool bPresentUser, User user, String strResponsesFolder, SyncServiceClient client, ref REPLY_CODES reply)
        {
            bool bContinue = true;
            // Reset so a value left by the caller never decides this outcome.
            reply = REPLY_CODES.UNKNOWNFAILURE;
            // Response files copied out of survey folders, now upload them
            int iCount = CountResponses(strResponsesFolder);
            if (iCount == 0)
            {
                Logging.Instance.LogMessage("DoUpload: No responses found for " + user.Username);
                reply = REPLY_CODES.SUCCESS;
            }
            else
            {
                // Starts true; it is passed by reference, and the no-connection message depends on
                // it being false afterwards.
                bool bConnectionSuccess = true;
                reply = UploadResponseFiles(bPresentUser, user, client, strResponsesFolder, ref bConnectionSuccess);

                Logging.Instance.LogMessage("DoUpload: Reply for " + user.Username + " was " + reply.ToString());
                if (bPresentUser && reply == REPLY_CODES.LOGINFAILED)
                {
                    Logging.Instance.LogMessage("DoUpload: Login Failed.");
                    SendReply(SyncMessageConstants.WM_USER_RESULTS_UPLOAD_LOGIN_FAILED, (uint)iCount);
                    bContinue = false;
                }
                if (bContinue && !bConnectionSuccess)
                {
                    Logging.Instance.LogMessage("DoUpload:Connection Failed");
                    SendReply(SyncMessageConstants.WM_USER_RESULTS_NO_CONNECTION, (uint)iCount);
                    bContinue = false;
                }
            }
            return bContinue;
        }

        /// <summary>
        /// Each immediate subfolder of Surveys is treated as one survey and processed by
        /// CopyOutResponse. A missing Surveys folder is only logged and leaves Results untouched.
        /// </summary>
        private static void CopyResponsesFromAllSurveys(User user, string strSurveysFolder, string strResponsesFolder)
        {
            if (Directory.Exists(strSurveysFolder))
            {
                List<string> surveyDirectories = new List<string>(Directory.GetDirectories(strSurveysFolder));

                foreach (string strFolder in surveyDirectories)
                {
                    CopyOutResponse(user, strFolder, strResponsesFolder);
                }
            }
            else
            {
                SolvaTix.Logging.Instance.LogMessage("Survey Folder not found: " + strSurveysFolder);
            }
        }

        /// <summary>
        /// Count responses given a file containing them
        /// </summary>
        /// <param name="strSurveyResultsFile"></param>
        /// <returns></returns>
        private static int CountResponsesInFile(string strSurveyResultsFile)
        {
            // A read failure is logged and counts as 0 for this file. Example: contents with two
            // <DATA> tags give 2, and contents with no <DATA> tag but three survey-start tags give
            // 3.
            int nCount = 0;
            try
            {
                using (StreamReader file = new StreamReader(strSurveyResultsFile))
                {
                    string strContents = file.ReadToEnd();
                    nCount = Count(strContents, DATA_TAG);
                    if (nCount == 0) // old result files - start survey only gets saved in old files.
                    {
                        nCount = Count(strContents, SURVEY_TAG);
                    }
                }
            }
            catch (Exception e) {
                SolvaTix.Logging.Instance.LogMessage("Excepion: Can't get count of tags in " + strSurveyResultsFile + ": " + e.ToString());}
            return nCount;
        }

        /// <summary>
        /// Counts every match, including overlapping ones, by testing each start position. For
        /// example, "&lt;DATA&gt;&lt;DATA&gt;" with "&lt;DATA&gt;" gives 2, and "aaa" with "aa"
        /// gives 2. When pattern is longer than text, the loop does not run and the result is 0.
        /// </summary>
        public static int Count(string text, string pattern)
        {
            int count = 0;
            // The bound text.Length - pattern.Length is the last start at which the pattern still
            // fits. An empty pattern matches at every position and gives text.Length + 1.
            for (int i = 0; i <= text.Length - pattern.Length; i++)
            {
                if (text.Substring(i, pattern.Length) == pattern)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Bundles one response file with the survey folder's email-alert files and the existing
        /// attachments listed in attachments.txt into a zip in the responses folder. After a
        /// successful zip every bundled file is deleted, so they then exist only in the zip.
        /// Returns false if zipping fails or throws. The out flags report what was bundled, and the
        /// out path is set only once the name is built.
        /// </summary>
        public static bool ZipResultsFiles(string strSurveyResultsFile, Guid responseGuid, string strOriginalSurveyFolder, 
                                                string strResponsesFolder, out string strZipFilePath,
                                                out bool bContainsAttachments, out bool bContainsEmailAlerts)
        {
            bContainsAttachments = false;
            bContainsEmailAlerts = false;
            bool bSuccess = true;
            strZipFilePath = string.Empty;
            List<string> filesFromSurvey = new List<string>();

            filesFromSurvey.Add(strSurveyResultsFile);
            // These files are listed outside the try, so a failure to list the folder reaches the
            // caller instead of returning false.
            foreach (string xmlFile in Directory.GetFiles(strOriginalSurveyFolder).Where(f => f.EndsWith(".EmailAlerts")))
            {
                filesFromSurvey.Add(xmlFile);
                bContainsEmailAlerts = true;
            }
            try
            {
                // The response count is read before any attachment handling and becomes part of
                // the zip name.
                int nSurveysInFile = CountResponsesInFile(strSurveyResultsFile);
                string attachmentsFile = Path.Combine(strOriginalSurveyFolder, "attachments.txt");
                // Add survey attachments
                if (File.Exists(attachmentsFile))
                {
                    using (StreamReader attachment = new StreamReader(attachmentsFile))
                    {
                        // Each line is one attachment path. Lines naming no existing file are
                        // skipped, and a failure on one line is logged without stopping the rest.
                        while (!attachment.EndOfStream)
                        {
                            try
                            {
                                string strAttachment = attachment.ReadLine();
                                if (File.Exists(strAttachment))
                                {
                                    CheckPartialAttachment(strOriginalSurveyFolder, strSurveyResultsFile, ref strAttachment);
                                    filesFromSurvey.Add(strAttachment);
                                    bContainsAttachments = true;
                                }
                            }
                            catch (Exception e)
                            {
                                Logging.Instance.LogMessage("Exception creating zip for " + Path.GetFileName(strOriginalSurveyFolder) + ": " + e.ToString());
                            }
                        }
                    }
                }

                string strZipFileName = String.Empty;
                // The display name from FolderHelper is preferred, and a blank one falls back to
                // the folder's own name.
                strZipFileName = FolderHelper.Name(Path.Combine(strOriginalSurveyFolder));
                if (string.IsNullOrWhiteSpace(strZipFileName))
                {
                    strZipFileName = Path.GetFileName(strOriginalSurveyFolder);
                }

                strZipFileName = System.Web.HttpUtility.UrlEncode(strZipFileName);
                // encoding replaces spaces with '+' signs.
                string subName = strZipFileName + "." + responseGuid.ToString() + "." + nSurveysInFile.ToString() + ".zip";
                strZipFilePath = Path.Combine(strResponsesFolder, subName);

                // Zip results xml and any attachments.
                if (SolvaTix.Zip.ZipFiles(filesFromSurvey, strZipFilePath))
                {
                    //delete the results file and associated
                    // attachments from the surveys folder
                    // as they are now in the outbox
                    foreach (string resultsFile in filesFromSurvey)
                    {
                        // This also removes the <guid>.txt written by CopyOutResponse and the
                        // original attachments, including a combined recording that replaced
                        // partial ones.
                        File.Delete(resultsFile);
                    }
                }
                else
                {
                    bSuccess = false;
                }
            }
            catch (Exception e)
            {
                Logging.Instance.LogMessage("Exception creating zip for survey " + Path.GetFileName(strOriginalSurveyFolder) + ": " + e.ToString());
                bSuccess = false;
            }
            return bSuccess;
        }

        /// <summary>
        /// Handles recordings split into extra parts. An .m4a path containing .EXTRA. is combined
        /// through the microphone service; on success the results file is updated to name the
        /// combined file and the caller's path is swapped to it. On failure or an exception the
        /// original path is kept and zipped as is.
        /// </summary>
        private static void CheckPartialAttachment(string strOriginalSurveyFolder, string strSurveyResultsFile, ref string attachment)
        {
            //Check to see if this is an "extra" 1 minute file
            if (attachment.Contains(".EXTRA.") && attachment.EndsWith(".m4a"))
            {
                try
                {
                    string finalRecording = string.Empty;
                    if (SolvaTix.Utils.Locator.Microphone.CombineFiles(strOriginalSurveyFolder, attachment, out finalRecording))
                    {
                        UpdateResultsFile(strSurveyResultsFile, attachment, finalRecording);
                        attachment = finalRecording;
                    }
                }
                catch (Exception e)
                {
                    Logging.Instance.LogMessage("Exception combining partial attachments: " + e.ToString());
                }
            }
        }

        /// <summary>
        /// Replaces every occurrence of the partial file's name, without its folder, with the
        /// combined file's name and rewrites the whole file. A missing results file is left alone.
        /// </summary>
        private static void UpdateResultsFile(string strSurveyResultsFile, string attachment, string finalRecording)
        {
            if (File.Exists(strSurveyResultsFile))
            {
                string resultsData = File.ReadAllText(strSurveyResultsFile);
                resultsData = resultsData.Replace(Path.GetFileName(attachment), Path.GetFileName(finalRecording));
                File.WriteAllText(strSurveyResultsFile, resultsData);
            }
        }

        /// <summary>
        /// Moves each responses*.txt of one survey folder into the responses folder as
        /// &lt;guid&gt;.txt, encrypting survey sections when possible, then zips it with
        /// ZipResultsFiles. The certificate always comes from the logged-in user, whichever user's
        /// folder is processed. Returns true unless an exception escapes, which also stops the
        /// remaining files of this folder.
        /// </summary>
        public static bool CopyOutResponse(User user, string strFolder, string strResponsesFolder)
        {
            bool bResult = false;
            try
            {
                string[] strFiles = Directory.GetFiles(strFolder, "responses*.txt");
                if ((strFiles != null) && (strFiles.Length > 0))
                {
                    string strSerial = CyveNex.UsersData.Instance.LoggedInUser.CertificateSerial;
                    string strPublicKey = CyveNex.UsersData.Instance.LoggedInUser.CertificatePublicKey;
                    Logging.Instance.LogMessage("Encryption serial = " + strSerial);
                    foreach (string strFile in strFiles)
                    {
                        string strResults = string.Empty;
                        if (System.IO.File.Exists(strFile))
                        {
                            using (StreamReader sr = new StreamReader(strFile))
                            {
                                strResults += sr.ReadToEnd();
                            }
                            Guid guid = Guid.Empty;
                            bool bParsed = false;
                            try
                            {
                                // A three-part name such as responses.<guid>.txt gives the guid
                                // from its middle part. Otherwise the first 36 characters of the
                                // contents, the length of a hyphenated guid, are parsed and
                                // stripped on success. Contents shorter than 36 characters throw
                                // here and are logged.
                                string[] strParts = Path.GetFileName(strFile).Split('.');
                                if (strParts.Length == 3)
                                {
                                    bParsed = Guid.TryParse(strParts[1], out guid);
                                }
                                else
                                {
                                    bParsed = Guid.TryParse(strResults.Substring(0, 36), out guid);
                                    if (bParsed)
                                    {
                                        strResults = strResults.Remove(0, 36);
                                    }
                                }
                            }
                            catch
                            {
                                Logging.Instance.LogMessage("CopyOutResponse: error reading Guid.");
                            }
                            // A failed parse or an empty guid is replaced with a fresh one, so
                            // every output file gets a usable name.
                            if (!bParsed || (guid == Guid.Empty))
                            {
                                guid = Guid.NewGuid();
                            }
                            string strOutputFile = System.IO.Path.Combine(strResponsesFolder, guid.ToString() + ".txt");
                            int iSurveyTagIndex = strResults.IndexOf(SURVEY_TAG); //SURVEY_TAG: legacy  
                            int iEncryptTagIndex = strResults.IndexOf(ENCRYPT_TAG);

                            if ((0 <= iSurveyTagIndex) || (0 <= iEncryptTagIndex)) // At least one of the tags exists so it is a valid response file.
                            {
                                // Sections are encrypted only when a serial and key exist and the
                                // contents hold both a survey-start tag and an encrypt tag;
                                // otherwise the text is written out unchanged.
                                if (!string.IsNullOrWhiteSpace(strSerial) && !string.IsNullOrWhiteSpace(strPublicKey) && (0 <= iSurveyTagIndex) && (0 <= iEncryptTagIndex))
                                {
                                    // Each pass replaces the section starting at one survey-start
                                    // tag, then searches again from that same index. The
                                    // replacement begins with <ENCRYPT> rather than the
                                    // survey-start tag, so the search moves on to the next section
                                    // that still has one.
                                    while (0 <= iSurveyTagIndex)
                                    {
                                        int iInsertionPoint = iSurveyTagIndex;
                                        // If the section already follows <ENCRYPT><DATA>, the
                                        // insertion point moves back 15 characters so that prefix
                                        // is replaced rather than kept. Example: a survey-start
                                        // tag at 15 right after that prefix at 0 gives insertion
                                        // point 0.
                                        if (BOTH_TAGS.Length <= iSurveyTagIndex && strResults.Substring(iSurveyTagIndex - BOTH_TAGS.Length, BOTH_TAGS.Length) == BOTH_TAGS)
                                        {
                                            iInsertionPoint -= BOTH_TAGS.Length;
                                        }
                                        string strPostData = string.Empty;
                                        iEncryptTagIndex = strResults.IndexOf(ENCRYPT_TAG, iSurveyTagIndex);
                                        int nextSurveyTag = strResults.IndexOf(SURVEY_TAG, iSurveyTagIndex + 1);  //SURVEY_TAG: legacy  
                                        string strData;
                                        // The section ends at the earlier of the next encrypt tag
                                        // and the next survey-start tag after it, or runs to the
                                        // end when neither exists. Everything from that end onward
                                        // is kept as strPostData.
                                        if (0 < iEncryptTagIndex || 0 < nextSurveyTag)
                                        {
                                            int endTag = 0 < iEncryptTagIndex ? iEncryptTagIndex : nextSurveyTag;
                                            if (0 < nextSurveyTag && nextSurveyTag < endTag)
                                            {
                                                endTag = nextSurveyTag;
                                            }
                                            strPostData = strResults.Substring(endTag);
                                            strData = strResults.Substring(iSurveyTagIndex, endTag - iSurveyTagIndex);
                                        }
                                        else
                                        {
                                            strData = strResults.Substring(iSurveyTagIndex);
                                        }

                                        if (string.IsNullOrWhiteSpace(strSerial) || string.IsNullOrWhiteSpace(strPublicKey))
                                        {
                                            strData = BOTH_TAGS + strData.Replace(ENCRYPT_TAG, "(ENCRYPT)").Replace(DATA_TAG, "(DATA)");
                                        }
                                        else
                                        {
                                            try
                                            {
                                                // The section, tag included, is encrypted with the
                                                // public key from UTF-8 text and wrapped as
                                                // <ENCRYPT>, the serial, <DATA>, then the encrypted
                                                // text.
                                                strData = ENCRYPT_TAG + strSerial + DATA_TAG + SolvaTix.EncryptRSAPublic.EncryptData(strData, strPublicKey, 1024, Encoding.UTF8);
                                            }
                                            catch (Exception e)
                                            {
                                                Logging.Instance.LogMessage("CopyOutResponse FAILED TO ENCRYPT DATA" + "\nKEY: " + strPublicKey + "\nException: " + e.Message);
                                                // After a failure the next search starts one
                                                // character later, so the same tag is not found
                                                // again and the loop cannot repeat on it forever.
                                                iSurveyTagIndex += 1;
                                            }
                                        }
                                        // Rebuilt as the text before the insertion point, the new
                                        // section, then the kept remainder.
                                        strResults = strResults.Substring(0, iInsertionPoint) + strData + strPostData;
                                        iSurveyTagIndex = strResults.IndexOf(SURVEY_TAG, iSurveyTagIndex);
                                    }
                                }

                                // Opened for append, so if <guid>.txt already exists in Results
                                // the new contents go onto its end.
                                using (StreamWriter sw = new StreamWriter(strOutputFile, true))
                                {
                                    sw.Write(strResults);
                                    sw.Flush();
                                }
                            }
                            string strZipFileFullPath;
                            bool bContainsAttachments;
                            bool bContainsEmailAlerts;
                            // After a successful zip, the original responses file, attachments.txt
                            // and any remaining email-alert files are removed from the survey
                            // folder so a later run does not send them again. If zipping fails
                            // they stay for a later run.
                            if (ZipResultsFiles(strOutputFile, guid, strFolder, strResponsesFolder, out strZipFileFullPath,
                                                    out bContainsAttachments, out bContainsEmailAlerts))
                            {
                                File.Delete(strFile);
                                File.Delete(Path.Combine(strFolder, "attachments.txt"));
                                foreach (string xmlFile in Directory.GetFiles(strFolder).Where(f => f.EndsWith(".EmailAlerts")))
                                {
                                    File.Delete(xmlFile);
                                }
                            }
                        }
                    }
                }
                bResult = true;
            }
            catch (Exception e)
            {
                Logging.Instance.LogMessage("EnumerateAllSurveys error:" + e.ToString());
            }
            return bResult;
        }

        /// <summary>
        /// Reads one chunk of the zip and sends it. Send failures become UNKNOWNFAILURE, but the
        /// chunk read happens before the try, so its exceptions reach the caller.
        /// </summary>
        private static REPLY_CODES DoSendFilePart(SyncServiceClient client, ResponsesIndexEntry indexLine, User user,
                                        string strZipFileFullPath, int chunk, int numchunks)
        {
            byte[] data = FileChunking.GetFileChunk(strZipFileFullPath, chunk, numchunks);
            REPLY_CODES replyCode = REPLY_CODES.UNKNOWNFAILURE;
            try
            {
                Logging.Instance.LogMessage("DoSendFilePart: attempt upload for survey " + indexLine.SurveyStatsName + " of user " + user.Username);
                replyCode = ServerUploadResults(client, GetUserInfo(user),
                                                    indexLine, chunk, numchunks, data);
            }
            catch (Exception e)
            {
                Logging.Instance.LogMessage("DoSendFilePart: Exception in code: " + e.ToString());
                replyCode = REPLY_CODES.UNKNOWNFAILURE;
            }
            return replyCode;
        }

        /// <summary>
        /// Builds the upload list from every file in Results. Files that do not form a valid entry
        /// are left out, and those that throw while being parsed are also logged.
        /// </summary>
        private static List<ResponsesIndexEntry> GetIndex(string strResultsFolder)
        {
            List<ResponsesIndexEntry> entries = new List<ResponsesIndexEntry>();
            foreach (string filePath in Directory.GetFiles(strResultsFolder))
            {
                try
                {
                    ResponsesIndexEntry entry = new ResponsesIndexEntry(filePath);
                    if (entry.IsValid)
                    {
                        entries.Add(entry);
                    }
                }
                catch (Exception e)
                {
                    Logging.Instance.LogMessage("GetIndex: Error adding " + filePath + " to index: " + e.ToString());
                }
            }
            return entries;
        }

        /// <summary>
        /// Uploads each indexed zip in Results in turn. Empty zips, zips over 20971520 bytes (20 ×
        /// 1024 × 1024) and zips holding email alerts the server cannot take are skipped with a
        /// reply code. Otherwise the missing chunks are sent; a success records stats, deletes the
        /// zip and notifies the server. SUCCESS, SURVEYMISSING, VERSIONWRONG, FILETOOLARGE and
        /// FILE_ZERO_LENGTH move on; any other reply stops the loop.
        /// </summary>
        private static REPLY_CODES UploadResponseFiles(bool bPresentUser, User user, SyncServiceClient client, String strResultsFolder,
                                                                    ref bool bConnectionSuccess)
        {
            REPLY_CODES reply = REPLY_CODES.UNKNOWNFAILURE;

            SolvaTix.Logging.Instance.LogMessage("UploadFile: Results Folder = " + strResultsFolder);

            foreach (ResponsesIndexEntry indexLine in GetIndex(strResultsFolder))
            {
                string strZipFileFullPath = string.Empty;
                // A blank folder or file name leaves the path empty, so that entry is passed over
                // without changing reply.
                if (!(string.IsNullOrWhiteSpace(strResultsFolder) || string.IsNullOrWhiteSpace(indexLine.Filename)))
                {
                    strZipFileFullPath = Path.Combine(strResultsFolder, indexLine.Filename);
                }
                Guid responseGuid = indexLine.ResponseGuid;
                try
                {
                    if ((strZipFileFullPath != string.Empty) && File.Exists(strZipFileFullPath))
                    {
                        int filesize = FileChunking.GetFileLength(strZipFileFullPath);
                        if (filesize == 0)
                        {
                            Logging.Instance.LogMessage("UploadResponseFiles: zip file " + Path.GetFileName(strZipFileFullPath) + " is zero length. NOT SENDING.");
                            reply = REPLY_CODES.FILE_ZERO_LENGTH;
                        }
                        else if (filesize > 20971520)
                        {
                            Logging.Instance.LogMessage("UploadResponseFiles: zip file " + Path.GetFileName(strZipFileFullPath) + " is larger than 20 MB. NOT SENDING.");
                            reply = REPLY_CODES.FILETOOLARGE;
                        }
                        else if (indexLine.ContainsEmailAlerts && !ServerSupportsEmailAlerts(client))
                        {
                            Logging.Instance.LogMessage("UploadResponseFiles: zip file " + Path.GetFileName(strZipFileFullPath) + " contains Email Alerts and Server cannot handle them. NOT SENDING.");
                            reply = REPLY_CODES.VERSIONWRONG;
                        }
                        else
                        {
                            Logging.Instance.LogMessage("UploadResponseFiles: Attempting Upload of " + strZipFileFullPath);

                            int numChunks = FileChunking.GetFilePartsCount(strZipFileFullPath);
                            int[] chunksToSend = new int[0];
                            bool chunkRequestSuccess = false;
                            chunkRequestSuccess = GetMissingChunks(client, user, indexLine, FileChunking.GetFileLength(strZipFileFullPath), numChunks, out chunksToSend, out reply);
                            // When GetUseSubsServer is true, a connection failure here leaves
                            // reply as CONNECTION_FAILURE, which the check below turns into a
                            // stop.
                            if (GetUseSubsServer() && reply == REPLY_CODES.CONNECTION_FAILURE)
                            {
                                SolvaTix.Logging.Instance.LogMessage("UploadResponseFiles: Connection error whilst checking for missing chunks on " + indexLine.SurveyStatsName);
                            }
                            else
                            {
                                // Without a chunk list, only a single-chunk file with no
                                // attachments goes ahead, sent as its one chunk.
                                if (!chunkRequestSuccess && (numChunks > 1 || indexLine.ContainsAttachments))
                                {
                                    Logging.Instance.LogMessage("UploadResponseFiles: Server either failed to respond or does not support multipart files: this file is too large.");
                                    reply = REPLY_CODES.VERSIONWRONG;
                                }
                                else
                                {
                                    if (chunkRequestSuccess)
                                    {

                                        // An empty list means the server already has every chunk.
                                        // Sending chunk 0 finalises the upload, and its reply is
                                        // the file's.
                                        if (chunksToSend != null && chunksToSend.Length == 0)
                                        {
                                            // Assumption is that this file has been uploaded in chunks.
                                            // Server probably requesting that we request to finalise upload
                                            try
                                            {
                                                reply = DoSendFilePart(client, indexLine, user, strZipFileFullPath, 0, numChunks);
                                            }
                                            catch (Exception E)
                                            {
                                                reply = REPLY_CODES.UNKNOWNFAILURE;
                                                Logging.Instance.LogMessage("Exception while calling DoSendFilePart to finalise upload: " + E.ToString());
                                            }
                                        }
                                        else
                                        {
                                            // The upload is complete once chunksSent matches
                                            // chunksToSend element by element. Example: the server
                                            // asks for [2, 3]; chunk 2 returns PARTIALSUCCESS,
                                            // giving [2]; chunk 3 returns PARTIALSUCCESS, giving
                                            // [2, 3], which matches, so reply becomes SUCCESS. Any
                                            // other reply ends the loop with that reply.
                                            List<int> chunksSent = new List<int>();
                                            foreach (int chunk in chunksToSend)
                                            {
                                                reply = DoSendFilePart(client, indexLine, user, strZipFileFullPath, chunk, numChunks);
                                                if (reply != REPLY_CODES.PARTIALSUCCESS)
                                                {
                                                    break;
                                                }
                                                chunksSent.Add(chunk);
                                                if (chunksSent.SequenceEqual(chunksToSend))
                                                {
                                                    reply = REPLY_CODES.SUCCESS;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // The single chunk is sent whole.
                                        reply = DoSendFilePart(client, indexLine, user, strZipFileFullPath, 1, numChunks);
                                    }
                                }
                            }
                            // Skipped files reach here as well, and their reply codes fall through
                            // to the continue check below.
                            if (reply == REPLY_CODES.SUCCESS)
                            {
                                Logging.Instance.LogMessage("UploadResponseFiles: Upload success.");
                                SendReply(SyncMessageConstants.WM_USER_RESULTS_FOUND, 0);
                                // Register that we have collected these results
                                // Store the stats
                                try
                                {
                                    Logging.Instance.LogMessage("UploadResponseFiles:  Store Stats");
                                    // Stats are stored only for entries with a positive response
                                    // count, and a failure here is logged without undoing the
                                    // upload.
                                    if (indexLine.Count > 0)
                                    {
                                        StatsFile.SetUploaded(indexLine.ResponseGuid, indexLine.SurveyStatsName,
                                            user.Username, indexLine.Count);
                                        Logging.Instance.LogMessage("UploadResponseFiles:  Stats: " + indexLine.Count.ToString()
                                        + " for " + indexLine.Filename.Split('.')[0] + ", User: " + user.Username);
                                    }
                                }
                                catch (Exception e)
                                {
                                    Logging.Instance.LogMessage("UploadResponseFiles:  Stats - error:" + e.ToString());
                                }
                                if (System.IO.File.Exists(strZipFileFullPath))
                                {
                                    Logging.Instance.LogMessage("UploadResponseFiles: file found after upload. About to delete: " + strZipFileFullPath);
                                    File.Delete(strZipFileFullPath);

                                    //if the file is an indexed file we must call resultsFileDelete 
                                    //after the upload is complete so the server can mark it as
                                    //successfully uploaded.
                                    if (responseGuid != Guid.Empty)
                                    {
                                        DeletedFileNotify(client, GetUserInfo(user), indexLine);
                                    }
                                }
                            }
                            if ((reply == REPLY_CODES.SUCCESS) || (reply == REPLY_CODES.SURVEYMISSING)
                                    || (reply == REPLY_CODES.VERSIONWRONG) || (reply == REPLY_CODES.FILETOOLARGE)
                                    || (reply == REPLY_CODES.FILE_ZERO_LENGTH))
                            {
                                //Nothing to do.  Neglects downloading old surveys for logged-out user.
                            }
                            else
                            {
                                Logging.Instance.LogMessage("UploadResponseFiles: : Result = not success or surveymissing - breaking loop.");
                                break;
                            }
                        }
                    }
                    // For the logged-in user, each survey the server reports missing is queued
                    // once, by its SurveyId, for GetMissingSurvey.
                    if ((bPresentUser) && (reply == REPLY_CODES.SURVEYMISSING))
                    {
                        Logging.Instance.LogMessage("UploadResponseFiles:  Survey Missing: " + indexLine.SurveyStatsName);
                        lock (strSurveysMissing)
                        {
                            if (!strSurveysMissing.Contains(indexLine.SurveyId.ToString()))
                            {
                                strSurveysMissing.Add(indexLine.SurveyId.ToString());
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logging.Instance.LogMessage("UploadResponseFiles:  General Exception:" + ex.ToString());
                }
            }

            // Any survey queued in this run replaces the last file's reply with SURVEYMISSING.
            // UploadResults then skips the other users and decides its outcome by recounting
            // Results.
            if (bPresentUser) // request missing surveys.
            {
                lock (strSurveysMissing)
                {
                    if (strSurveysMissing.Count > 0)
                    {
                        reply = REPLY_CODES.SURVEYMISSING;
                    }
                }
            }
            return reply;
        }

        /// <summary>
        /// Carries only the response count; its string form is sent with every chunk.
        /// </summary>
        private static MetaData MetaData(int noOfCases)
        {
            return new MetaData { NoOfCases = noOfCases };
        }

        /// <summary>
        /// Takes the second-to-last dot-separated part as a guid; for example a.&lt;guid&gt;.txt
        /// gives &lt;guid&gt;. Fewer than three parts or an unparsable part give Guid.Empty.
        /// </summary>
        private static Guid GetGuidFromUploadFile(string strFileUpload)
        {
            Guid guid = Guid.Empty;
            string[] strParts = strFileUpload.Split(new char[] { '.' });
            if (strParts.Length > 2)
            {
                Guid.TryParse(strParts[strParts.Length - 2], out guid);
            }
            return guid;
        }

        /// <summary>
        /// Sums the tag counts of every .txt file plus the stored counts of valid index entries. A
        /// missing folder gives 0.
        /// </summary>
        private static int CountResponses(string strResultsFolder)
        {
            int iCount = 0;
            if (Directory.Exists(strResultsFolder))
            {
                List<string> strFiles = new List<string>(Directory.GetFiles(strResultsFolder, "*.txt"));

                foreach (string strFile in strFiles)
                {
                    iCount += CountResponsesInFile(strFile);
                }

                foreach (var entry in GetIndex(strResultsFolder))
                {
                    iCount += entry.Count;
                }
            }
            return iCount;
        }

        /// <summary>
        /// Asks the server for its capabilities; a non-zero result code or any exception counts as
        /// unsupported.
        /// </summary>
        private static bool ServerSupportsEmailAlerts(SyncServiceClient client)
        {
            bool bResult = false;
            int iResult = 0;
            try
            {
                ServerCapability[] aCaps = new ServerCapability[0];
                client.GetCapabilities(out aCaps, out iResult);
                if (iResult != 0)
                {
                    bResult = false;
                }
                else
                {
                    bResult = aCaps.ToList().Contains(ServerCapability.EmailAlerts);
                }
            }
            catch (Exception e)
            {
                SolvaTix.Logging.Instance.LogMessage("Exception whilst requesting server capabilities. : " + e.ToString());
                bResult = false;
            }

            return bResult;
        }

        /// <summary>
        /// True only when the call succeeds, its reply code is 0 and a chunk list came back. If the
        /// call throws, replyCode stays UNKNOWNFAILURE, and UploadResponseFiles then either sends a
        /// lone chunk or gives VERSIONWRONG.
        /// </summary>
        private static bool GetMissingChunks(SyncServiceClient client, User userInfo, ResponsesIndexEntry indexLine, int filesize, int numChunks,
                                        out int[] missingChunks, out REPLY_CODES replyCode)
        {
            bool bResult = false;
            missingChunks = null;
            int intReply = 0;
            replyCode = REPLY_CODES.UNKNOWNFAILURE;

            try
            {
                bResult = client.IntGetMissingResultSections(indexLine.SurveyId.ToString(), indexLine.ResponseGuid.ToString(),
                                                                    filesize, numChunks, out missingChunks, out intReply)
                                    && (intReply == 0) && (missingChunks != null);

                // The cast happens even when the call returned false, so the caller can still see
                // CONNECTION_FAILURE or another server code.
                replyCode = (REPLY_CODES)intReply;
            }
            catch (Exception e)
            {
                SolvaTix.Logging.Instance.LogMessage("Exception whilst getting missing chunks. Probably not a version of the server which supports multi-part uploads: " + e.ToString());
            }

            return bResult;
        }

        /// <summary>
        /// Sends one chunk with the user's credentials, the device ID, the survey ID and the
        /// response count. A blank device ID sends nothing and returns UNKNOWNFAILURE, as does a
        /// thrown exception. The server's integer reply is cast straight to REPLY_CODES.
        /// </summary>
        private static REPLY_CODES ServerUploadResults(SyncServiceClient client, UserInfo userInfo,
                                                ResponsesIndexEntry indexLine, int chunk, int numchunks, byte[] data)
        {
            REPLY_CODES replyCode = REPLY_CODES.UNKNOWNFAILURE;

            try
            {
                int intReply = 0;

                if (string.IsNullOrWhiteSpace(SolvaTix.DeviceId.Instance.GetDeviceId()))
                {
                    replyCode = REPLY_CODES.UNKNOWNFAILURE;
                    Logging.Instance.LogMessage("ServerUploadResults: Device ID cannot be found: not syncing.");
                }
                else
                {
                    Logging.Instance.LogMessage("UploadFile: attempting to use new version of IntUploadResults");
                    client.IntUploadResultsWithMetaData(userInfo.UserName, userInfo.EncryptedPassword,
                                                        indexLine.ResponseGuid.ToString(),
                                                        SolvaTix.DeviceId.Instance.GetDeviceId(),
                                                        indexLine.SurveyId.ToString(), 3, data,
                                                        MetaData(indexLine.Count).ToString(), chunk, numchunks, out intReply);

                    replyCode = (REPLY_CODES)intReply;
                }
            }
            catch (Exception e)
            {
                SolvaTix.Logging.Instance.LogMessage("DoSendFilePart: Exception whilst sending file part. Check server version: " + e.ToString());
            }

            return replyCode;
        }

        /// <summary>
        /// Tells the server the local zip of this response was deleted. Failures are only logged,
        /// so the upload still counts as done.
        /// </summary>
        private static void DeletedFileNotify(SyncServiceClient client, UserInfo userInfo,
                                                    ResponsesIndexEntry indexLine)
        {
            try
            {
                SolvaTix.Logging.Instance.LogMessage("UploadFile: Notifying server of deletion: " + indexLine.ResponseGuid.ToString() + "," + SolvaTix.DeviceId.Instance.GetDeviceId());
                client.ResultsFileDelete(indexLine.ResponseGuid, SolvaTix.DeviceId.Instance.GetDeviceId());
            }
            catch (Exception e)
            {
                Logging.Instance.LogMessage("UploadFile: Exception whilst notifying server of deleted file. Check server version: " + e.ToString());
            }
        }
        #endregion
    }
}
