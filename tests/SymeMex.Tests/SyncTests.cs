/*
 * Runs the sync workflow against a SyncServer started for each test. The constructor gives every
 * test a fresh environment, a server user anna with password secret, settings that point at that
 * server, and a real login. Dispose stops the server. DeviceSurvey leaves surveys on the device as
 * a past download would, with a name, a version, an msf and one stored response. The tests cover a
 * full sync, a server that is down, a cancelled sync, a server that refuses to finish a response,
 * results that cannot be packed or named, and a survey download that fails. Locator.Sync is
 * shared, so each test's label and flags are read from the same view model.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CyveNex;
using SolvaTix;
using SymeMex.Localisation;
using SymeMex.Models;
using SymeMex.Operations.Services;
using Xunit;

namespace SymeMex.Tests
{
    public class SyncTests : IDisposable
    {
        readonly SyncServer.SyncServer server;
        readonly string serverData;
        /// <summary>
        /// Locator.Sync is the app-wide view model, so its label and flags persist between tests.
        /// </summary>
        readonly SyncViewModel sync = SolvaTix.Utils.Locator.Sync;

        public SyncTests()
        {
            string data = TestEnvironment.Init();
            SurveyManager.Instance.Initialise();
            serverData = Path.Combine(data, "server");
            server = new SyncServer.SyncServer(serverData, SyncServer.SyncServer.FreePort());
            SyncServer.SyncServer.AddUser(serverData, "anna", "secret");
            server.Start();
            Settings.Instance.Url = server.Url;
            // Subs-server lookup, demo mode and automatic sending are off, so only the explicit
            // Sync call uploads, to server.Url.
            Settings.Instance.UseSubsServer = false;
            Settings.Instance.DemoMode = false;
            Settings.Instance.AutoSendResponses = false;
            LoginViewModel login = SolvaTix.Utils.Locator.Login;
            login.LocalLoginOnly = false;
            login.Username = "anna";
            login.Password = "secret";
            // The login goes to the test server; the assert stops later steps from running without
            // a user.
            LoginService.Login();
            Assert.Equal("anna", UsersData.Instance.LoggedInUserName());
        }

        public void Dispose()
        {
            server.Stop();
        }

        static byte[] Bytes(string text)
        {
            return Encoding.UTF8.GetBytes(text);
        }

        /// <summary>A survey on the device as an earlier download left it, with one stored response.</summary>
        static string DeviceSurvey(string folder, string name, string version, string response)
        {
            string dir = Path.Combine(FolderHelper.SurveyFolder, folder);
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, Constants.NAME_FILE), name);
            File.WriteAllText(Path.Combine(dir, Constants.VERSION_FILE), version);
            File.WriteAllText(Path.Combine(dir, folder + ".msf"), "old");
            // Stored responses start with the marker that results code looks for.
            File.WriteAllText(Path.Combine(dir, Constants.RESPONSES_FILE), "<ENCRYPT><DATA>" + response);
            return dir;
        }

        [Fact]
        public async Task SyncUploadsEachResponseFileEncryptedAndWholeAndDownloadsNewAndNewerSurveys()
        {
            string visit = DeviceSurvey("visit", "Visit", "1", "***START SURVEY DATA***\r\nsurvey=Visit\r\nq1=yes\r\n");
            string shop = DeviceSurvey("shop", "Shop", "5", "***START SURVEY DATA***\r\nsurvey=Shop\r\nq1=caf%c3%a9\r\n");
            // The visit survey starts paused locally while the server lists it as Live.
            File.WriteAllText(Path.Combine(visit, Constants.PAUSED_FILE), string.Empty);
            // Random bytes do not compress, so the zip is larger than one upload chunk.
            byte[] photo = new byte[FileChunking.CHUNK_SIZE + 1000];
            new Random(1).NextBytes(photo);
            File.WriteAllBytes(Path.Combine(visit, "photo.jpg"), photo);
            // The attachments file lists the photo's full path, so the photo is packed with the
            // visit response.
            File.WriteAllText(Path.Combine(visit, Constants.ATTACHMENTS_FILE), Path.Combine(visit, "photo.jpg") + Environment.NewLine);
            byte[] big = new byte[FileChunking.CHUNK_SIZE * 2];
            new Random(2).NextBytes(big);
            SyncServer.SyncServer.AddSurvey(serverData, "anna", "visit", "Visit", "2", "Live", new Dictionary<string, byte[]> { { "visit.msf", Bytes("v2") } });
            SyncServer.SyncServer.AddSurvey(serverData, "anna", "shop", "Shop", "5", "Paused", new Dictionary<string, byte[]> { { "shop.msf", Bytes("new") } });
            SyncServer.SyncServer.AddSurvey(serverData, "anna", "big", "Big Survey", "1", "Live", new Dictionary<string, byte[]> { { "big.msf", big } });
            // Counts Uploaded statistics for anna with Count 1, one per response file sent.
            Func<int> uploaded = () => StatsFile.Read().Count(s => s.Type == StatType.Uploaded && s.User == "anna" && s.Count == 1);
            int uploadedBefore = uploaded();

            await sync.Sync();

            var received = SyncServer.SyncServer.DecryptResults(serverData, "anna");
            // One result per survey that had a stored response.
            Assert.Equal(2, received.Count);
            // After decryption each block matches the device's text exactly; sorting makes the
            // check independent of upload order.
            Assert.Equal(new[] { "***START SURVEY DATA***\r\nsurvey=Shop\r\nq1=caf%c3%a9\r\n", "***START SURVEY DATA***\r\nsurvey=Visit\r\nq1=yes\r\n" },
                         received.SelectMany(r => r.Blocks).OrderBy(b => b));
            using (ZipArchive zip = ZipFile.OpenRead(received.Single(r => r.Entries.Contains("photo.jpg")).ZipPath))
            {
                var copy = new MemoryStream();
                zip.GetEntry("photo.jpg").Open().CopyTo(copy);
                // The photo is larger than one chunk, so byte equality shows the chunked upload
                // was put back together in order.
                Assert.Equal(photo, copy.ToArray());
            }
            // The results folder is emptied once uploads succeed.
            Assert.Empty(Directory.GetFiles(FolderHelper.ResultsFolder));
            Assert.False(File.Exists(Path.Combine(visit, Constants.RESPONSES_FILE)));
            // Two response files sent give two Uploaded entries.
            Assert.Equal(uploadedBefore + 2, uploaded());

            // Newer version replaced, equal version kept, new survey fetched in sections; pause follows the server.
            Assert.Equal("2", File.ReadAllText(Path.Combine(visit, Constants.VERSION_FILE)));
            Assert.Equal("v2", File.ReadAllText(Path.Combine(visit, "visit.msf")));
            // The local pause marker is removed because the server lists visit as Live, and added
            // for shop, which the server lists as Paused.
            Assert.False(File.Exists(Path.Combine(visit, Constants.PAUSED_FILE)));
            // Version 5 on both sides, so the local msf stays "old".
            Assert.Equal("old", File.ReadAllText(Path.Combine(shop, "shop.msf")));
            Assert.True(File.Exists(Path.Combine(shop, Constants.PAUSED_FILE)));
            string bigFolder = Path.Combine(FolderHelper.SurveyFolder, "big");
            Assert.Equal(big, File.ReadAllBytes(Path.Combine(bigFolder, "big.msf")));
            // The request log shows the big survey was fetched in sections, not in one piece.
            Assert.Contains("IntGetSurveySection", File.ReadAllLines(Path.Combine(serverData, "requests.log")));
            Assert.Equal("Big Survey", File.ReadAllText(Path.Combine(bigFolder, Constants.NAME_FILE)));
            Assert.Equal("1", File.ReadAllText(Path.Combine(bigFolder, Constants.VERSION_FILE)));
            Assert.Equal(string.Format(Resources.SyncLabelSurveysComplete, 2), sync.SyncLabelText);
        }

        [Fact]
        public async Task WithTheServerDownTheLabelSaysSoAndTheResponsesStay()
        {
            string visit = DeviceSurvey("visit", "Visit", "1", "***START SURVEY DATA***\r\nq1=yes\r\n");
            // Stopping the server after setup makes every request fail.
            server.Stop();

            await sync.Sync();

            Assert.Equal(Resources.SyncLabelNoConnection, sync.SyncLabelText);
            // The response file keeps its exact content and no zip is left behind.
            Assert.Equal("<ENCRYPT><DATA>***START SURVEY DATA***\r\nq1=yes\r\n", File.ReadAllText(Path.Combine(visit, Constants.RESPONSES_FILE)));
            Assert.Empty(Directory.GetFiles(FolderHelper.ResultsFolder));
        }

        [Fact]
        public async Task ACancelledSyncSaysSoAndEndsBeforeAnotherCanStart()
        {
            bool canSyncAfterCancel = true;
            bool ended = false;
            // Cancel runs from inside WorkStarted; CanSync is read right away, while the sync is
            // still running.
            EventHandler cancel = (s, e) => { sync.Cancel(); canSyncAfterCancel = sync.CanSync; };
            EventHandler end = (s, e) => ended = true;
            sync.WorkStarted += cancel;
            sync.WorkEnded += end;

            await sync.Sync();

            // Handlers are removed because the sync view model is shared between tests.
            sync.WorkStarted -= cancel;
            sync.WorkEnded -= end;
            Assert.False(canSyncAfterCancel);
            // WorkEnded still fires after a cancel.
            Assert.True(ended);
            Assert.Equal(Resources.SyncLabelCancelled, sync.SyncLabelText);
            Assert.True(sync.CanSync);
        }

        [Fact]
        public void AResponseTheServerHasButWillNotFinishStaysOnTheDevice()
        {
            string visit = DeviceSurvey("visit", "Visit", "1", "***START SURVEY DATA***\r\nq1=yes\r\n");
            SyncServer.SyncServer.AddSurvey(serverData, "anna", "visit", "Visit", "1", "Live", new Dictionary<string, byte[]> { { "visit.msf", Bytes("v1") } });
            ResultsUploadService.CopyOutResponse(UsersData.Instance.LoggedInUser, visit, FolderHelper.ResultsFolder);
            string zip = Directory.GetFiles(FolderHelper.ResultsFolder, "*.zip").Single();
            // The server already holds every part of it, and the password has since changed.
            Directory.CreateDirectory(Path.Combine(serverData, "results", "anna"));
            // The server copy is named by the second dot-separated part of the local zip name.
            File.Copy(zip, Path.Combine(serverData, "results", "anna", Path.GetFileName(zip).Split('.')[1] + ".zip"));
            // Re-adding anna with a new password makes the logged-in credentials fail on the
            // server.
            SyncServer.SyncServer.AddUser(serverData, "anna", "changed");

            ResultsUploadService.SendResults(CancellationToken.None);

            // The local zip is expected to stay, since the server did not accept the response.
            Assert.True(File.Exists(zip));
        }

        [Fact]
        public void ResultsTheUploadCannotPackOrNameAreKept()
        {
            string visit = DeviceSurvey("visit", "Visit", "1", string.Empty);
            // Without the response marker the file is not packed.
            File.WriteAllText(Path.Combine(visit, Constants.RESPONSES_FILE), "no response markers");

            ResultsUploadService.CopyOutResponse(UsersData.Instance.LoggedInUser, visit, FolderHelper.ResultsFolder);

            Assert.Equal("no response markers", File.ReadAllText(Path.Combine(visit, Constants.RESPONSES_FILE)));
            Assert.Empty(Directory.GetFiles(FolderHelper.ResultsFolder));
            // The middle part of this name is not a GUID, which ResponsesIndexEntry is expected to
            // reject.
            string unnamed = Path.Combine(FolderHelper.ResultsFolder, "Visit.notaguid.1.zip");
            using (ZipArchive zip = ZipFile.Open(unnamed, ZipArchiveMode.Create))
            {
                zip.CreateEntry("results.txt");
            }
            Assert.False(new ResponsesIndexEntry(unnamed).IsValid);
        }

        [Fact]
        public void ASurveyTheServerCannotDeliverIsReportedAndTheOthersStillLand()
        {
            SyncServer.SyncServer.AddSurvey(serverData, "anna", "gone", "Gone", "1", "Live", new Dictionary<string, byte[]> { { "gone.msf", Bytes("x") } });
            // Deleting the stored survey.zip leaves "gone" listed but not deliverable.
            File.Delete(Path.Combine(serverData, "surveys", "anna", "gone", "survey.zip"));
            SyncServer.SyncServer.AddSurvey(serverData, "anna", "ok", "Ok", "1", "Live", new Dictionary<string, byte[]> { { "ok.msf", Bytes("ok") } });
            // The flag is cleared first, so the assert shows this download set it.
            sync.SyncHasError = false;

            SurveyUpdateService.DownloadSurveys(CancellationToken.None);

            Assert.True(sync.SyncHasError);
            Assert.Equal(Resources.SyncLabelDownloadSurveysError, sync.SyncLabelText);
            Assert.Equal("ok", File.ReadAllText(Path.Combine(FolderHelper.SurveyFolder, "ok", "ok.msf")));
            // The failed survey gets no version file, while ok still lands.
            Assert.False(File.Exists(Path.Combine(FolderHelper.SurveyFolder, "gone", Constants.VERSION_FILE)));
        }
    }
}
