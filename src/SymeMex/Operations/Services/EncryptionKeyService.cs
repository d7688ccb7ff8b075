/*
 * Fetches the logged-in user's certificate serial and public key from the sync web service and
 * stores them with the user's data. CheckEncryptionKey is the entry point: it updates the sync
 * label, then DownloadEncryptionKey builds a client for the current user's URL, GetEncryptionKey
 * checks preconditions and cancellation, and GetUserEncryptionKey makes the service call. Outcomes
 * are reported both as SendReply codes and as sync error events raised through
 * DispatchAdapter.Invoke. A cancellation thrown deep in the chain is rethrown by
 * DownloadEncryptionKey, so only CheckEncryptionKey handles it.
 */
namespace SymeMex.Operations.Services
{
    using System;
    using System.Threading;

    using SymeMex.Platform;
    using CyveNex;
    using CyveNex.WebServices;
    using SolvaTix;

    public class EncryptionKeyService : BaseService
    {
        /// <summary>
        /// If the user has no certificate serial then it downloads it
        /// </summary>
        internal static void CheckEncryptionKey(CancellationToken token)
        {
            // The token is checked only once, before any work. Later cancellation comes from
            // SyncModel.TokenSource inside GetEncryptionKey, so a run cancelled after this point
            // still ends in the OperationCanceledException handler below.
            if (token.IsCancellationRequested)
            {
                return;
            }

            try
            {
                DispatchAdapter.Invoke(
                    () =>
                        {
                            SyncModel.SyncLabelText = Localisation.Resources.SyncLabelEncryptionKey;
                        });

                DownloadEncryptionKey();
            }
            catch (OperationCanceledException)
            {
                // Reached when GetEncryptionKey's ThrowIfCancellationRequested fires and
                // DownloadEncryptionKey rethrows it, instead of reporting it as a key error.
                SyncModel.SyncLabelText = Localisation.Resources.SyncLabelCancelled;
                Logging.Instance.LogMessage("Encryption Key Retrieval Cancelled.");
            }
            catch (Exception ex)
            {
                // Any other exception escaping DownloadEncryptionKey is logged and shown as the
                // generic encryption key error.
                Logging.Instance.LogMessage("Exception whilst getting encryption key: " + ex);
                DispatchAdapter.Invoke(
                    () =>
                        {
                            SyncModel.RaiseSyncErrorEvent(Localisation.Resources.SyncLabelEncryptionKeyError);
                        });
            }
        }       

        private static void DownloadEncryptionKey()
        {
            try
            {
                Logging.Instance.LogMessage("DownloadEncryptionKey: Start");

                SyncServiceClient client;

                // A failure to build the client is folded into the null case, so both are reported
                // as no connection in the same way.
                try
                {
                    client = WebServiceSSLHelper.CreateWebService(GetCurrentUserUrl());
                }
                catch (Exception ex)
                {
                    Logging.Instance.LogMessage("DownloadEncryptionKey: Exception setting the client: " + ex);

                    client = null;
                }

                if (client == null)
                {
                    Logging.Instance.LogMessage("DownloadEncryptionKey: Client null. No Connection.");
                    SendReply(SyncMessageConstants.WM_USER_DOWNLOAD_KEY_NO_CONNECTION, 0);

                    DispatchAdapter.Invoke(
                        () =>
                            {
                                SyncModel.RaiseSyncErrorEvent(Localisation.Resources.SyncLabelNoConnection);
                            });
                }
                else
                {
                    // Get it

                    Logging.Instance.LogMessage("DownloadEncryptionKey: Client is not null, Connection established.");

                    string serial;
                    string publicKey;

                    // A false result covers a blank encrypted password, a non-zero service code
                    // and a swallowed service exception. All of these end in the single error
                    // event in the else branch.
                    if (GetEncryptionKey(client, out serial, out publicKey))
                    {
                        Logging.Instance.LogMessage("DownloadEncryptionKey: Saving Encryption Key with serial " + serial);
                        // The key is stored on the in-memory logged-in user and recorded against
                        // its username and URL through SetEncryption. SaveData then persists it,
                        // and the success reply is sent only after saving.
                        UsersData.Instance.LoggedInUser.CertificateSerial = serial;
                        UsersData.Instance.LoggedInUser.CertificatePublicKey = publicKey;
                        UsersData.Instance.SetEncryption(
                                                         UsersData.Instance.LoggedInUser.Username,
                                                         UsersData.Instance.LoggedInUser.Url,
                                                         serial,
                                                         publicKey);
                        UsersData.Instance.SaveData(null);
                        Logging.Instance.LogMessage("DownloadEncryptionKey: Success");
                        SendReply(SyncMessageConstants.WM_USER_DOWNLOAD_KEY_SUCCESS, 0);
                    }
                    else
                    {
                        // Not got it                  
                        Logging.Instance.LogMessage("EncryptionKey: Download Failure");

                        DispatchAdapter.Invoke(
                            () =>
                                {
                                    SyncModel.RaiseSyncErrorEvent(Localisation.Resources.SyncLabelDownloadKeyFailed);
                                });
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is passed up untouched, so CheckEncryptionKey shows the cancelled
                // label rather than the failure reply and event below.
                throw;
            }
            catch (Exception ex)
            {
                Logging.Instance.LogMessage("DownloadEncryptionKey: General Exception:" + ex);
                SendReply(SyncMessageConstants.WM_USER_DOWNLOAD_KEY_FAILED, 0);

                DispatchAdapter.Invoke(
                    () =>
                        {
                            SyncModel.RaiseSyncErrorEvent(Localisation.Resources.SyncLabelEncryptionKeyError);
                        });
            }
        }

        private static bool GetEncryptionKey(SyncServiceClient client, out string Serial, out string PublicKey)
        {
            // The out parameters are cleared first because C# requires them to be assigned on
            // every return path, including the early false returns.
            Serial = string.Empty;
            PublicKey = string.Empty;
            
            // A blank encrypted password on the logged-in user returns false at once, with no log,
            // reply or event.
            if (String.IsNullOrWhiteSpace(UsersData.Instance.LoggedInUser.EncryptedPassword))
            {
                return false;
            }
            if (client == null)
            {
                Logging.Instance.LogMessage("GetEncryptionKey: client null");

                SendReply(SyncMessageConstants.WM_USER_DOWNLOAD_KEY_NO_CONNECTION, 0);
                DispatchAdapter.Invoke(
                    () =>
                        {
                            SyncModel.RaiseSyncErrorEvent(Localisation.Resources.SyncLabelNoConnection);
                        });
                return false;
            }

            Logging.Instance.LogMessage("GetEncryptionKey: client not null");
            
            // This sits outside the try below, so the OperationCanceledException reaches
            // DownloadEncryptionKey's rethrow instead of being logged as a service error.
            SyncModel.TokenSource.Token.ThrowIfCancellationRequested();

            Logging.Instance.LogMessage("GetEncryptionKey: getting key");

            try
            {
                return GetUserEncryptionKey(client, out Serial, out PublicKey);
            }
            catch (Exception ex)
            {
                // Only endpoint and web exceptions are treated as a lost connection and get the
                // no-connection reply and event. Every exception type still returns false.
                if (ex is System.ServiceModel.EndpointNotFoundException ||
                    ex is System.Net.WebException)
                {
                    SendReply(SyncMessageConstants.WM_USER_DOWNLOAD_KEY_NO_CONNECTION, 0);
                    
                    DispatchAdapter.Invoke(
                        () =>
                            {
                                SyncModel.RaiseSyncErrorEvent(Localisation.Resources.SyncLabelNoConnection);
                            });
                }

                Logging.Instance.LogMessage("Exception getting Encryption Key from Service: " + ex);
                return false;
            }
        }
        
        /// <summary>
        /// Calls the service with Currentuser's name and encrypted password and treats a return
        /// code of 0 as success. Any other code, or an exception, yields false. On a non-zero code
        /// the out values still hold whatever the service wrote.
        /// </summary>
        public static bool GetUserEncryptionKey(SyncServiceClient client, out string Serial, out string PublicKey)
        {
            Serial = string.Empty;
            PublicKey = string.Empty;
            bool ReturnStatus = false;

            try
            {
                ReturnStatus = client.IntGetEncryptionKey(Currentuser.UserName, Currentuser.EncryptedPassword, out Serial, out PublicKey) == 0;
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed here, so callers see only false and cannot
                // tell a network error from a refusal.
                Logging.Instance.LogMessage("Exception getting Encryption Key from Service: " + ex);
            }

            return ReturnStatus;

        }
    }
}
