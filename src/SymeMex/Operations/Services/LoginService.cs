/*
 * Signs a user in either against locally stored user data or against a remote sync service,
 * reporting each step through SendReply codes and view-model updates. Login reads the credentials
 * from LoginViewModel. It chooses LocalLogin when local login is forced or INetwork reports no
 * connection, and RemoteLogin otherwise. RemoteLogin finds the service URL, either from the
 * subscription server through GetURL or from Settings. AttemptRemoteLogin then runs ClientLogin,
 * which builds a client and calls ServerUserLogin, and a USER_MOVED reply makes it look up a new
 * URL and request one retry. UsersData.Instance.LoggedInUser is the shared state these paths set,
 * clear or replace.
 */
namespace SymeMex.Operations.Services
{
    using System;

    using SymeMex.Platform;
    using SymeMex.RalteRix;
    using CyveNex;
    using CyveNex.WebServices;
    using SolvaTix;

    using TinyIoC;

    public class LoginService : BaseService
    {
        /// <summary>
        /// Method to login to the product.
        /// </summary>
        /// <exception cref="Exception">
        /// exceptions thrown when querying users
        /// </exception>
        public static void Login()
        {
            try
            {
                // The warning flag and wait text are set before validation, so they show even when
                // the blank-credential check below rejects the attempt at once.
                LoginViewModel.IsWarning = false;
                LoginViewModel.NotifyText = Localisation.Resources.LoginInfoWait;

                // Either field being blank fails straight away, with no local or remote attempt.
                if (string.IsNullOrWhiteSpace(LoginViewModel.Username) ||
                    string.IsNullOrWhiteSpace(LoginViewModel.Password))
                {
                    SendReply(SyncMessageConstants.WM_USER_LOGIN_FAILED, null);
                    return;
                }

                // INetwork is resolved from the TinyIoC container, and CheckConnection is only
                // called when LocalLoginOnly is false.
                if (LoginViewModel.LocalLoginOnly || !TinyIoCContainer
                                       .Current.Resolve<INetwork>().CheckConnection())
                {
                    LocalLogin(LoginViewModel.Username, LoginViewModel.Password);
                }
                else
                {
                    RemoteLogin(LoginViewModel.Username, LoginViewModel.Password);
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation from anywhere below shows the cancel state and clears the running
                // flag. Other exceptions only clear the flag.
                Logging.Instance.LogMessage("Login Cancelled.");

                DispatchAdapter.Invoke(
                    () =>
                        {
                            LoginViewModel.ShowCancelLogin();
                            LoginViewModel.IsLoginRunning = false;
                        });
            }
            catch (Exception ex)
            {
                Logging.Instance.LogMessage("Exception wilst logging in: " + ex);
                DispatchAdapter.Invoke(
                   () =>
                   {
                       LoginViewModel.IsLoginRunning = false;
                   });
            }
        }

        /// <summary>
        /// The username and password arguments are not read; the user is built from
        /// LoginViewModel.Username and LoginViewModel.Password. errorCode starts as SUCCESS, so the
        /// settings-URL path goes straight to the login attempt.
        /// </summary>
        public static void RemoteLogin(string username, string password)
        {
            bool result = false;
            
            string url = string.Empty;
            REPLY_CODES errorCode = REPLY_CODES.SUCCESS;

            if (GetUseSubsServer())
            {
                // With the subscription server on, a failed lookup sends its reply here and skips
                // the login. A SUCCESS from GetURL always comes with a non-blank url.
                errorCode = GetURL(LoginViewModel.Username, out url);

                if (errorCode == REPLY_CODES.CONNECTION_FAILURE)
                {
                    SendReply(SyncMessageConstants.WM_USER_REMOTE_LOGIN_NO_CONNECTION, 0);
                }
                else if (errorCode == REPLY_CODES.LOGINFAILED)
                {
                    SendReply(SyncMessageConstants.WM_USER_REMOTE_LOGIN_INVALID_USER, 0);
                }
            }
            else
            {
                url = Settings.Instance.Url;
            }

            if (errorCode == REPLY_CODES.SUCCESS)
            {
                // The new user gets a fresh Guid plus both an RSA-encrypted and a hashed copy of
                // the password. The encrypted copy is the one ServerUserLogin sends.
                User remoteUser = new User
                {
                    Id = Guid.NewGuid(), 
                    Username = LoginViewModel.Username, 
                    EncryptedPassword = EncryptRSAPublic.EncryptString2048(LoginViewModel.Password),
                    HashedPassword = Hash.HashString(LoginViewModel.Password), 
                    Url = url,
                    FromSubsServer = GetUseSubsServer()
                };

                bool bAttemptReLogin;
                result = AttemptRemoteLogin(remoteUser, out errorCode, out bAttemptReLogin);

                // There is at most one retry. bAttemptReLogin is set only when USER_MOVED produced
                // a different URL, and the second attempt's flag is not read. For example,
                // USER_MOVED followed by SUCCESS on the new URL leaves result true and errorCode
                // SUCCESS.
                if (bAttemptReLogin)
                {
                    // Attempt a second time because a redirect happened for a moved customer
                    result = AttemptRemoteLogin(remoteUser, out errorCode, out bAttemptReLogin);
                }

                LoginViewModel.LoginOK = result;
            }

            // Any non-success code, including a GetURL failure before any attempt, replaces the
            // logged-in user with a placeholder that holds only the username and Guid.Empty. The
            // password box is also cleared.
            if (errorCode != REPLY_CODES.SUCCESS)
            {
                // Failed
                UsersData.Instance.LoggedInUser = new User { Id = Guid.Empty, Username = LoginViewModel.Username, HashedPassword = string.Empty, EncryptedPassword = string.Empty, Url = string.Empty, FromSubsServer = null };

                DispatchAdapter.Invoke(
                    () =>
                        {
                            LoginViewModel.Password = string.Empty;
                        });

                Logging.Instance.LogMessage("RemoteLogin Failed Error:" + errorCode); // Log failed
            }
        }

        private static bool AttemptRemoteLogin(User userToLogin, out REPLY_CODES ErrorCode, out bool bAttemptReLogin)
        {
            bool bRetVal = false;
            bAttemptReLogin = false;

            ErrorCode = ClientLogin(userToLogin);

            switch (ErrorCode)
            {
                // The stored record returned by AddOrUpdateUser, not userToLogin itself, becomes
                // the logged-in user. ServerUserLogin has already posted a success reply before
                // the one sent here.
                case REPLY_CODES.SUCCESS:
                    // Successful login                    
                    UsersData.Instance.LoggedInUser = UsersData.Instance.AddOrUpdateUser(userToLogin);

                    Logging.Instance.LogMessage("RemoteLogin:Success");

                    SendReply(SyncMessageConstants.WM_USER_REMOTE_LOGIN_SUCCESS, 0);
                    bRetVal = true;
                    break;
                case REPLY_CODES.CONNECTION_FAILURE:
                    SendReply(SyncMessageConstants.WM_USER_REMOTE_LOGIN_NO_CONNECTION, (uint)ErrorCode);
                    bRetVal = false;
                    break;
                case REPLY_CODES.LOGINFAILED:
                    SendReply(SyncMessageConstants.WM_USER_REMOTE_LOGIN_FAILED, (uint)ErrorCode);
                    bRetVal = false;
                    break;
                case REPLY_CODES.USER_MOVED:

                    string newUrl;
                    // ErrorCode is overwritten with the directory lookup result, so the caller
                    // sees that code rather than USER_MOVED, unless the URL did not change.
                    ErrorCode = GetURL(userToLogin.Username, out newUrl);

                    // A blank newUrl means the lookup failed. ErrorCode then holds LOGINFAILED or
                    // CONNECTION_FAILURE, and this case sends no reply.
                    if (!string.IsNullOrWhiteSpace(newUrl))
                    {
                        if (newUrl != GetCachedUrl(userToLogin.Username))
                        {
                            // The new URL is saved for the username and copied onto userToLogin,
                            // so the retry in RemoteLogin connects to it. At this point ErrorCode
                            // is the lookup's SUCCESS.
                            UsersData.Instance.SetUrl(userToLogin.Username, newUrl, true);
                            userToLogin.Url = newUrl;
                            bAttemptReLogin = true;
                        }
                        else if(newUrl == GetCachedUrl(userToLogin.Username))
                        {
                            // try the old url and it works ok, just return the original failure.
                            ErrorCode = REPLY_CODES.USER_MOVED;
                            SendReply(SyncMessageConstants.WM_USER_REMOTE_LOGIN_FAILED, (uint)ErrorCode);
                        }
                    }

                    bRetVal = false;
                    break;
                // USER_DISABLED and every unlisted code, such as UNKNOWNFAILURE, are reported as
                // an invalid user with the code attached.
                case REPLY_CODES.USER_DISABLED:
                default:
                    SendReply(SyncMessageConstants.WM_USER_REMOTE_LOGIN_INVALID_USER, (uint)ErrorCode);
                    bRetVal = false;
                    break;
            }

            return bRetVal;
        }

        /// <summary>
        /// returnRet starts as LOGINFAILED and is overwritten by the URL lookup, a client failure
        /// or the server's reply. doLogin tracks whether the server call should still happen.
        /// </summary>
        private static REPLY_CODES ClientLogin(User userToLogin)
        {
            bool useSubsServer = GetUseSubsServer();
            bool doLogin = true;
            REPLY_CODES returnRet = REPLY_CODES.LOGINFAILED;

            SyncServiceClient client = null;

            Logging.Instance.LogMessage("RemoteLogin:Start");

            #region Get the correct URL from the subscription server

            // User data for the store or user specified on the url
            if (useSubsServer && string.IsNullOrWhiteSpace(userToLogin.Url))
            {
                string url;
                // The lookup only runs when userToLogin.Url is blank. A failed lookup sends its
                // own reply and skips both the client and the server call.
                returnRet = GetURL(userToLogin.Username, out url);

                if (returnRet == REPLY_CODES.SUCCESS)
                {
                    userToLogin.Url = url;   
                }
                else if (returnRet == REPLY_CODES.CONNECTION_FAILURE)
                {
                    SendReply(SyncMessageConstants.WM_USER_REMOTE_LOGIN_NO_CONNECTION, 0);
                    doLogin = false;
                }
                else
                {
                    SendReply(SyncMessageConstants.WM_USER_REMOTE_LOGIN_INVALID_USER, 0);
                    doLogin = false;
                }
            }

            #endregion

            #region create a service to the CyveNexService

            // Url can still be blank with doLogin true, for instance with the subscription server
            // off and a blank Settings URL. In that case no client is built, ServerUserLogin gets
            // a null client, and its catch turns the resulting NullReferenceException into
            // UNKNOWNFAILURE.
            if (doLogin && !string.IsNullOrWhiteSpace(userToLogin.Url))
            {
                try
                {
                    client = WebServiceSSLHelper.CreateWebService(userToLogin.Url);

                    if (client == null)
                    {
                        Logging.Instance.LogMessage("RemoteLogin:client is null");
                        SendReply(SyncMessageConstants.WM_USER_REMOTE_LOGIN_NO_CONNECTION, 0);
                        returnRet = REPLY_CODES.CONNECTION_FAILURE;
                        doLogin = false;
                    }
                }
                catch (Exception ex)
                {
                    Logging.Instance.LogMessage("RemoteLogin: Exception creating client for cyvenex service:" + ex);
                    SendReply(SyncMessageConstants.WM_USER_REMOTE_LOGIN_NO_CONNECTION, 0);
                    returnRet = REPLY_CODES.CONNECTION_FAILURE;
                    // A missing client stops the login call.
                    doLogin = false;
                }
            }

            #endregion

            #region Login

            if (doLogin)
            {
                Logging.Instance.LogMessage("RemoteLogin:client received. url is " + userToLogin.Url);

                try
                {
                    returnRet = ServerUserLogin(client, userToLogin);
                }
                catch (Exception ex)
                {
                    Logging.Instance.LogMessage("RemoteLogin: Exception whilst calling service: " + ex);
                    Logging.Instance.LogMessage("RemoteLogin: Assuming Connection failure.");
                    returnRet = REPLY_CODES.CONNECTION_FAILURE;
                    SendReply(SyncMessageConstants.WM_USER_REMOTE_LOGIN_NO_CONNECTION, 0);
                }
            }

            #endregion

            return returnRet;
        }

        
        /// <summary>
        /// Method to login to the product locally.
        /// </summary>
        public static void LocalLogin(string Username, string Password)
        {
            // LoginResult defaults to failure and is sent once at the end whatever happens,
            // including after a swallowed exception.
            uint LoginResult = SyncMessageConstants.WM_USER_LOGIN_FAILED;

            try
            {
                // Both fields must be blank to stop here; a single blank field goes on to the
                // checks below.
                if (string.IsNullOrWhiteSpace(Username) &&
                    string.IsNullOrWhiteSpace(Password))
                {
                    Logging.Instance.LogMessage(
                        "DoLogin: failed - Invalid user/password data.");
                }
                else
                {
                    Logging.Instance.LogMessage("Login Username: " + Username);

                    // With no connection and no users file, the reply is
                    // WM_USER_REMOTE_LOGIN_NO_CONNECTION rather than a plain failure. The settings
                    // file is only checked after this.
                    if (!TinyIoCContainer
                        .Current.Resolve<INetwork>().CheckConnection() &&
                        !UsersData.Instance.FileExists())
                    {
                        LoginResult = SyncMessageConstants.WM_USER_REMOTE_LOGIN_NO_CONNECTION;
                    }
                    else if (!Settings.Instance.FileExists())
                    {
                        LoginResult = SyncMessageConstants.WM_USER_LOGIN_NO_SETTINGS_FILE;
                    }
                    else
                    {
                        // Clear anyone that's logged in already
                        UsersData.Instance.ClearLoggedInUser();

                        User user = null;

                        // VerifyLocalUser fills user through ref. A true result with user still
                        // null is handled as a demo login, which sets LoggedInUser to a bare user
                        // but does not set LoginOK.
                        if (UsersData.Instance.VerifyLocalUser(Username, Password, ref user))
                        {
                            // Successful login
                            if (user == null)
                            {
                                Logging.Instance.LogMessage(
                                    "Login success. Demo");
                                UsersData.Instance.LoggedInUser = new User { Username = Username };
                                LoginResult = SyncMessageConstants.WM_USER_LOGIN_SUCCESS;
                            }
                            else if (user.FromSubsServer != null && GetUseSubsServer() != user.FromSubsServer)
                            {
                                Logging.Instance.LogMessage("Login failed.");
                                SendReply(SyncMessageConstants.WM_USER_LOGIN_FAILED, 0);
                            }
                            else
                            {
                                Logging.Instance.LogMessage("Login success.");
                                LoginResult = SyncMessageConstants.WM_USER_LOGIN_SUCCESS;
                                LoginViewModel.LoginOK = true;
                                UsersData.Instance.LoggedInUser = user;
                            }
                        }
                        else
                        {
                            // As in the mismatch case, this failure reply is followed by the same
                            // code from the closing SendReply.
                            Logging.Instance.LogMessage("Login failed.");
                            SendReply(SyncMessageConstants.WM_USER_LOGIN_FAILED, 0);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.Instance.LogMessage("Error in DoLogin:" + ex);
            }

            SendReply(LoginResult, 0);
        }
        
        /// <summary>
        /// Attempts to login to the server for user
        /// </summary>
        /// <returns>The server's reply code, CONNECTION_FAILURE when the server cannot be reached</returns>
        private static REPLY_CODES ServerUserLogin(SyncServiceClient client, User userToLogin)
        {
            // ret starts as UNKNOWNFAILURE and is replaced by the server's integer code cast to
            // REPLY_CODES. A value outside the enum passes through unchanged and is reported as a
            // plain failure below.
            REPLY_CODES ret = REPLY_CODES.UNKNOWNFAILURE;
            string newtoken = string.Empty;

            try
            {
                //try and login with the new auth process
               int intResult;

                // The call sends the username, the RSA-encrypted password, the device id and a
                // false flag. The reply code comes back through intResult.
                client.IntUserLogin(userToLogin.Username,
                    userToLogin.EncryptedPassword,
                    DeviceId.Instance.GetDeviceId(), 
                    false,
                    out intResult, out newtoken);
                   
                ret = (REPLY_CODES)intResult;
            }
            catch (Exception ex)
            {
                // Endpoint and web exceptions count as a lost connection. Any other exception
                // becomes UNKNOWNFAILURE and is not logged.
                if (ex is System.ServiceModel.EndpointNotFoundException ||
                    ex is System.Net.WebException)
                {
                    Logging.Instance.LogMessage("Endpoint Not Found error (RemoteLogin):" + ex);
                    Logging.Instance.LogMessage("RemoteLogin:Connection Failed");
                    ret = REPLY_CODES.CONNECTION_FAILURE;
                }
                else
                {
                    ret = REPLY_CODES.UNKNOWNFAILURE;
                }
            }

            // Each outcome sends exactly one reply here, though AttemptRemoteLogin and ClientLogin
            // may send further replies for the same result.
            if (ret == REPLY_CODES.SUCCESS)
            {
                SendReply(SyncMessageConstants.WM_USER_REMOTE_LOGIN_SUCCESS, 0); // Successful login
            }
            else if (ret == REPLY_CODES.CONNECTION_FAILURE)
            {
                SendReply(SyncMessageConstants.WM_USER_REMOTE_LOGIN_NO_CONNECTION, 0);
            }
            else
            {
                SendReply(SyncMessageConstants.WM_USER_REMOTE_LOGIN_FAILED, 0);
            }

            return ret;
        }

        /// <summary>
        /// Asks the subscription server, through a new RalteRix instance, for the sync service path
        /// of userName with the literal "WH". A blank answer is LOGINFAILED and a non-blank one is
        /// SUCCESS.
        /// </summary>
        public static REPLY_CODES GetURL(string userName, out string url)
        {
            url = string.Empty;
            REPLY_CODES ret = REPLY_CODES.LOGINFAILED;

            try
            {
                RalteRix subsServer = new RalteRix();
                url = subsServer.GetSyncServicePath(userName, "WH");

                ret = string.IsNullOrWhiteSpace(url) ? REPLY_CODES.LOGINFAILED : REPLY_CODES.SUCCESS;
            }
            catch (Exception ex)
            {
                // On any exception url is reset to empty, so SUCCESS always means a non-blank URL.
                // Endpoint and web exceptions map to CONNECTION_FAILURE and all others to
                // LOGINFAILED.
                if (ex is System.ServiceModel.EndpointNotFoundException || ex is System.Net.WebException)
                {
                    Logging.Instance.LogMessage("QuerySolmeTiaForUrl: Returning Connection Error: " + ex);
                    ret = REPLY_CODES.CONNECTION_FAILURE;
                }
                else
                {
                    Logging.Instance.LogMessage("QuerySolmeTiaForUrl: Exception getting sync service path: " + ex);
                    ret = REPLY_CODES.LOGINFAILED;
                }

                url = string.Empty;
            }

            return ret;
        }
    }
}
