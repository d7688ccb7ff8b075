namespace SymeMex.Operations.Services
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading;

    using CyveNex;
    using CyveNex.WebServices;
    using NetCFSvcUtility_75207029;
    using SolvaTix;

    /// <summary>
    /// Brings the signed-in user's surveys up to date with the sync server: new surveys, newer
    /// versions and surveys the upload reported missing are downloaded and unzipped into the
    /// survey folder, and each survey's pause state follows the server.
    /// </summary>
    public class SurveyUpdateService : BaseService
    {
        /// <summary>
        /// Entry point for the download step of a sync. No exception escapes: cancellation sets
        /// the cancelled label, a lost connection and any other failure are raised as sync errors.
        /// </summary>
        internal static void DownloadSurveys(CancellationToken token)
        {
            if (token.IsCancellationRequested)
            {
                return;
            }

            try
            {
                DispatchAdapter.Invoke(
                    () =>
                        {
                            SyncModel.SyncLabelText = Localisation.Resources.SyncLabelDownloadSurveys;
                        });

                UpdateSurveys(token);
            }
            catch (OperationCanceledException)
            {
                Logging.Instance.LogMessage("Survey Download Cancelled.");
                DispatchAdapter.Invoke(
                    () =>
                        {
                            SyncModel.SyncLabelText = Localisation.Resources.SyncLabelCancelled;
                        });
            }
            catch (Exception ex) when (ex is System.ServiceModel.EndpointNotFoundException || ex is System.Net.WebException)
            {
                Logging.Instance.LogMessage("DownloadSurveys: Connection Failed: " + ex);
                SendReply(SyncMessageConstants.WM_USER_SURVEY_UPDATE_NO_CONNECTION, 0);
                DispatchAdapter.Invoke(
                    () =>
                        {
                            SyncModel.RaiseSyncErrorEvent(Localisation.Resources.SyncLabelNoConnection);
                        });
            }
            catch (Exception ex)
            {
                Logging.Instance.LogMessage("Exception whilst downloading surveys: " + ex);
                SendReply(SyncMessageConstants.WM_USER_SURVEY_UPDATE_FAILED, 0);
                DispatchAdapter.Invoke(
                    () =>
                        {
                            SyncModel.RaiseSyncErrorEvent(Localisation.Resources.SyncLabelDownloadSurveysError);
                        });
            }
        }

        /// <summary>
        /// Lists the user's surveys, downloads those that need it and sets Paused.ini for every
        /// listed survey that is on the device. A failed download does not stop the others.
        /// </summary>
        private static void UpdateSurveys(CancellationToken token)
        {
            Logging.Instance.LogMessage("DownloadSurveys: Start");

            UserInfo user = Currentuser;
            SyncServiceClient client = GetConnection(user.UserName);
            if (client == null)
            {
                throw new System.ServiceModel.EndpointNotFoundException("DownloadSurveys: client is null.");
            }

            SurveyInfo[] surveys;
            REPLY_CODES reply = (REPLY_CODES)client.IntGetSurveysAvailable(user.UserName, user.EncryptedPassword, user.DeviceId, out surveys);
            if (reply != REPLY_CODES.SUCCESS)
            {
                Logging.Instance.LogMessage("DownloadSurveys: listing failed: " + reply);
                SendReply(reply == REPLY_CODES.LOGINFAILED ? (uint)SyncMessageConstants.WM_USER_SURVEY_UPDATE_LOGIN_FAILED : (uint)SyncMessageConstants.WM_USER_SURVEY_UPDATE_FAILED, 0);
                DispatchAdapter.Invoke(
                    () =>
                        {
                            SyncModel.RaiseSyncErrorEvent(Localisation.Resources.SyncLabelDownloadSurveysError);
                        });
                return;
            }

            // Surveys the upload reported missing are fetched again whatever their version. The
            // upload names a survey by its folder or by its display name.
            List<string> missing = new List<string>();
            for (string id = ResultsUploadService.GetMissingSurvey(); !string.IsNullOrEmpty(id); id = ResultsUploadService.GetMissingSurvey())
            {
                missing.Add(id);
            }

            List<SurveyInfo> toDownload = surveys.Where(s => missing.Contains(s.Id) || missing.Contains(s.DisplayName) || IsNewer(s)).ToList();
            Logging.Instance.LogMessage("DownloadSurveys: " + surveys.Length + " surveys listed, " + toDownload.Count + " to download.");
            if (toDownload.Count > 0)
            {
                SendReply(SyncMessageConstants.WM_USER_SURVEY_UPDATE_FOUND, (uint)toDownload.Count);
            }

            int failed = 0;
            foreach (SurveyInfo survey in toDownload)
            {
                token.ThrowIfCancellationRequested();
                if (!DownloadSurvey(client, user, survey, token))
                {
                    failed++;
                }
            }

            foreach (SurveyInfo survey in surveys)
            {
                SetPaused(survey);
            }

            if (failed > 0)
            {
                SendReply(SyncMessageConstants.WM_USER_SURVEY_UPDATE_FAILED, (uint)failed);
                DispatchAdapter.Invoke(
                    () =>
                        {
                            SyncModel.RaiseSyncErrorEvent(Localisation.Resources.SyncLabelDownloadSurveysError);
                        });
            }
            else
            {
                SendReply(SyncMessageConstants.WM_USER_SURVEY_UPDATE_COMPLETE, (uint)toDownload.Count);
            }
        }

        /// <summary>
        /// A survey needs downloading when its folder has no Version.ini or the server's version
        /// differs: numeric versions must be greater, other versions merely different.
        /// </summary>
        private static bool IsNewer(SurveyInfo survey)
        {
            string versionFile = Path.Combine(FolderHelper.SurveyFolder, survey.Id, Constants.VERSION_FILE);
            if (!File.Exists(versionFile))
            {
                return true;
            }

            string local = File.ReadAllText(versionFile).Trim();
            string remote = (survey.Version ?? string.Empty).Trim();
            decimal localNumber, remoteNumber;
            if (decimal.TryParse(local, NumberStyles.Number, CultureInfo.InvariantCulture, out localNumber) &&
                decimal.TryParse(remote, NumberStyles.Number, CultureInfo.InvariantCulture, out remoteNumber))
            {
                return remoteNumber > localNumber;
            }

            return local != remote;
        }

        /// <summary>
        /// Fetches the zip whole, or in sections of CHUNK_SIZE bytes when it is larger, unzips it
        /// over the survey folder and writes Version.ini, Name.ini and ServerPath.ini. Returns
        /// false when the server refuses a part, the size is wrong or the unzip fails.
        /// </summary>
        private static bool DownloadSurvey(SyncServiceClient client, UserInfo user, SurveyInfo survey, CancellationToken token)
        {
            Logging.Instance.LogMessage("DownloadSurvey: " + survey.Id + " version " + survey.Version + ", " + survey.FileLength + " bytes");

            byte[] data;
            if (survey.FileLength > FileChunking.CHUNK_SIZE)
            {
                MemoryStream sections = new MemoryStream();
                byte[] part;
                while (sections.Length < survey.FileLength)
                {
                    token.ThrowIfCancellationRequested();
                    int length = (int)Math.Min(FileChunking.CHUNK_SIZE, survey.FileLength - sections.Length);
                    if (client.IntGetSurveySection(user.UserName, user.EncryptedPassword, survey.Id, survey.ServerPath,
                                                   survey.FileName, survey.WebHostVersion, survey.Version, (int)sections.Length,
                                                   length, out part) != 0 || part == null || part.Length == 0)
                    {
                        Logging.Instance.LogMessage("DownloadSurvey: section at " + sections.Length + " refused for " + survey.Id);
                        return false;
                    }
                    sections.Write(part, 0, part.Length);
                }
                data = sections.ToArray();
            }
            else if (client.IntGetSurvey(user.UserName, user.EncryptedPassword, survey.Id, survey.ServerPath,
                                         survey.FileName, survey.WebHostVersion, out data) != 0 || data == null)
            {
                Logging.Instance.LogMessage("DownloadSurvey: download refused for " + survey.Id);
                return false;
            }

            if (survey.FileLength > 0 && data.Length != survey.FileLength)
            {
                Logging.Instance.LogMessage("DownloadSurvey: " + survey.Id + " arrived with " + data.Length + " bytes.");
                return false;
            }

            string downloadFolder = Path.Combine(FolderHelper.CustomerFolder, Constants.DOWNLOAD_FOLDER);
            Directory.CreateDirectory(downloadFolder);
            string zipPath = Path.Combine(downloadFolder, survey.Id + ".zip");
            File.WriteAllBytes(zipPath, data);

            string surveyFolder = Path.Combine(FolderHelper.SurveyFolder, survey.Id);
            bool unzipped = Zip.UnzipFile(zipPath, surveyFolder);
            File.Delete(zipPath);
            if (unzipped)
            {
                File.WriteAllText(Path.Combine(surveyFolder, Constants.VERSION_FILE), survey.Version ?? string.Empty);
                File.WriteAllText(Path.Combine(surveyFolder, Constants.NAME_FILE), survey.DisplayName ?? survey.Id);
                File.WriteAllText(Path.Combine(surveyFolder, Constants.SERVER_PATH_FILE), survey.ServerPath ?? string.Empty);
            }

            return unzipped;
        }

        /// <summary>
        /// Paused.ini marks a survey the server has paused; it is removed when the survey is live
        /// again. Surveys not on the device are left alone.
        /// </summary>
        private static void SetPaused(SurveyInfo survey)
        {
            string surveyFolder = Path.Combine(FolderHelper.SurveyFolder, survey.Id);
            string pausedFile = Path.Combine(surveyFolder, Constants.PAUSED_FILE);
            if (!Directory.Exists(surveyFolder))
            {
                return;
            }

            if (survey.Status == ProjectStatus.Paused)
            {
                File.WriteAllText(pausedFile, string.Empty);
            }
            else if (File.Exists(pausedFile))
            {
                File.Delete(pausedFile);
            }
        }
    }
}
