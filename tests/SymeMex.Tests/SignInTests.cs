/*
 * Signs in through the LoginViewModel against a SyncServer started for each test, holding three
 * accounts: one at this server, one recorded under a moved URL and one with an address the client
 * cannot use. The constructor points Settings.Instance at the server and its directory and clears
 * the shared login model; Dispose stops the server. Login finishes asynchronously, so SignIn waits
 * for WorkEnded before reading LoginOK.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.ServiceModel.Channels;
using System.Threading;
using CyveNex;
using CyveNex.WebServices;
using SymeMex.Localisation;
using SymeMex.Models;
using Xunit;

namespace SymeMex.Tests
{
    public class SignInTests : IDisposable
    {
        readonly SyncServer.SyncServer server;
        /// <summary>
        /// Taken from the shared Locator, so the same instance carries over between tests; the
        /// constructor clears its fields each time.
        /// </summary>
        readonly LoginViewModel login = SolvaTix.Utils.Locator.Login;

        public SignInTests()
        {
            string data = TestEnvironment.Init();
            SurveyManager.Instance.Initialise();
            string serverData = Path.Combine(data, "server");
            server = new SyncServer.SyncServer(serverData, SyncServer.SyncServer.FreePort());
            SyncServer.SyncServer.AddUser(serverData, "anna", "secret");
            // The last argument records a different server URL for the user: this server's URL
            // with an extra /moved segment, used by the retry test.
            SyncServer.SyncServer.AddUser(serverData, "moved", "secret", server.Url.Replace("/CyveNexServer", "/moved/CyveNexServer"));
            // An address the client cannot use, for the no-connection test.
            SyncServer.SyncServer.AddUser(serverData, "lost", "secret", "no address");
            server.Start();
            Settings.Instance.Url = server.Url;
            Settings.Instance.SubsServerUrl = server.DirectoryUrl;
            login.ClearFields();
            login.LocalLoginOnly = false;
        }

        public void Dispose()
        {
            server.Stop();
        }

        bool SignIn(string username, string password)
        {
            var ended = new ManualResetEventSlim();
            EventHandler handler = (s, e) => ended.Set();
            // Attached before Login so the end of the work cannot be missed.
            login.WorkEnded += handler;
            login.Username = username;
            login.Password = password;
            login.Login();
            // Waits up to 20 seconds; a timeout fails the test instead of hanging it.
            Assert.True(ended.Wait(20000));
            login.WorkEnded -= handler;
            return login.LoginOK;
        }

        [Fact]
        public void KnownUserSignsInRemotelyAndIsRemembered()
        {
            login.RememberMe = true;

            Assert.True(SignIn("anna", "secret"));
            // With RememberMe set, the user stored here is restored by RetrieveLogin below, after
            // the settings are reloaded and the logged-in user is cleared.
            login.SetLoggedInUser();

            Assert.Equal(Resources.LoginInfoSuccess, login.NotifyText);
            Assert.False(login.IsWarning);
            Assert.Equal("anna", UsersData.Instance.LoggedInUserName());
            Settings.Instance.Load();
            UsersData.Instance.ClearLoggedInUser();
            Assert.True(login.RetrieveLogin());
            Assert.Equal("anna", UsersData.Instance.LoggedInUserName());
        }

        [Fact]
        public void DirectoryGivesTheServerAndAMovedUserIsRetriedAtItsNewUrl()
        {
            // With the directory in use, the client learns the server from DirectoryUrl; the
            // stored URL shows it got this server's.
            Settings.Instance.UseSubsServer = true;
            Assert.True(SignIn("anna", "secret"));
            Assert.Equal(server.Url, UsersData.Instance.LoggedInUser.Url);

            Settings.Instance.UseSubsServer = false;
            // "moved" is recorded under the /moved URL, so success plus that URL on the logged-in
            // user show the client signed in there.
            Assert.True(SignIn("moved", "secret"));
            Assert.Contains("/moved/", UsersData.Instance.LoggedInUser.Url);
        }

        [Fact]
        public void AnAddressTheClientCannotUseIsNoConnectionAndHttpsCarriesBothCertificateLayers()
        {
            Settings.Instance.UseSubsServer = true;
            // "lost" has no usable address, so the failure is reported as no connection rather
            // than a wrong password.
            Assert.False(SignIn("lost", "secret"));
            Assert.Equal(Resources.SyncLabelNoConnection, login.NotifyText);

            // The binding is built directly; the two checks show message-level security plus an
            // HTTPS transport that demands a client certificate.
            BindingElementCollection https = ((CustomBinding)WebServiceSSLHelper.CreateBinding(true, "https://127.0.0.1/")).Elements;
            Assert.NotNull(https.Find<SecurityBindingElement>());
            Assert.True(https.Find<HttpsTransportBindingElement>().RequireClientCertificate);
        }

        [Fact]
        public void ARunningLoginCanBeCancelled()
        {
            var release = new ManualResetEventSlim();
            var ended = new ManualResetEventSlim();
            // Blocking each PropertyChanged for up to 20 seconds stalls the login so Cancel lands
            // while it is still running; the handler is removed and released right after.
            PropertyChangedEventHandler hold = (s, e) => release.Wait(20000);
            EventHandler end = (s, e) => ended.Set();
            login.Username = "anna";
            login.Password = "secret";
            login.PropertyChanged += hold;
            login.WorkEnded += end;

            login.Login();
            bool canCancel = login.CanCancel();
            login.Cancel();
            login.PropertyChanged -= hold;
            release.Set();

            Assert.True(ended.Wait(20000));
            login.WorkEnded -= end;
            Assert.True(canCancel);
            // TokenSource is the login's cancellation source, so this shows the cancel reached the
            // running work.
            Assert.True(login.TokenSource.IsCancellationRequested);
        }

        [Fact]
        public void WrongPasswordFailsAndBlanksThePassword()
        {
            Assert.False(SignIn("anna", "wrong"));

            Assert.Equal(Resources.LoginInfoFailed, login.NotifyText);
            Assert.True(login.IsWarning);
            // After a failed sign-in the password is blanked so it must be typed again.
            Assert.Equal(string.Empty, login.Password);
        }

        [Fact]
        public void EmptyFieldIsRefusedBeforeAnyCall()
        {
            // With the server stopped, the result can only come from checks made before any call.
            server.Stop();

            // A password of a single space counts as empty.
            Assert.False(SignIn("anna", " "));

            Assert.Equal(Resources.LoginInfoFailed, login.NotifyText);
        }

        [Fact]
        public void WithoutConnectionACachedUserSignsInLocally()
        {
            // This first sign-in reaches the server and caches anna; once it stops, the cached
            // record accepts only the right password.
            Assert.True(SignIn("anna", "secret"));
            server.Stop();
            login.ClearFields();

            Assert.False(SignIn("anna", "wrong"));
            Assert.True(SignIn("anna", "secret"));
            Assert.Equal("anna", UsersData.Instance.LoggedInUserName());
        }
    }
}
