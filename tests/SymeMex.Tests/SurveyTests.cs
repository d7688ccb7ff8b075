/*
 * Drives a survey end to end over HTTP on loopback against the running MobileServer. The page
 * posts interviewer codes and clicks, and the tests check which view-model events follow, what is
 * stored in the responses file and statistics, and how results are packed for upload.
 * SurveyServer.NewSurvey prepares a fresh environment, a signed-in user, a two-page survey and the
 * server, in that order. Events subscribes to Locator.Survey for one using block. The shared
 * survey view model, MobileServer and the HTTP port are process-wide state, so each test starts
 * with NewSurvey or its own setup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using CyveNex;
using SolvaTix;
using SymeMex.Operations.Services;
using WebServer;
using Xunit;

namespace SymeMex.Tests
{
    public class SurveyTests
    {
        [Fact]
        public void SubmittedInterviewIsStoredCountedAndPickedUpByTheUpload()
        {
            string folder = SurveyServer.NewSurvey("Visit");
            // Completed counts are read before the interview so the later assert checks an
            // increase of exactly one.
            int completedBefore = Completed("Visit");
            using (var events = new SurveyServer.Events())
            {
                string page = SurveyServer.Get("/", out HttpStatusCode status);
                Assert.Contains("surveyFile: \"Visit.msf\"", page);
                // The msf file is served byte for byte from the survey folder.
                Assert.Equal(File.ReadAllText(Path.Combine(folder, "Visit.msf")), SurveyServer.Get("/Visit.msf", out status));

                SurveyServer.Post("/", "code", InterviewerCodes.ID_NAVIGATE_NEXT.ToString(), "state", "page=2&visit=Yes");
                // Moving to the next page raises no event; only closing submits.
                Assert.Empty(events.Raised);
                // The comments value decodes to "<ENCRYPT> & more", user text that contains the
                // file's own marker word.
                SurveyServer.Post("/", "code", InterviewerCodes.ID_NAVIGATE_CLOSE.ToString(), "state", "page=2&visit=Yes&comments=%3CENCRYPT%3E%20%26%20more");

                Assert.Equal(new[] { "SuccessSurvey" }, events.Raised);
            }
            string responses = File.ReadAllText(Path.Combine(folder, Constants.RESPONSES_FILE));
            // The marker that starts a response appears once, so the typed text did not create a
            // second response start.
            Assert.Equal(1, ResultsUploadService.Count(responses, "<ENCRYPT><DATA>***START SURVEY DATA***"));
            Assert.Contains("visit=Yes\r\n", responses);
            // The stored answer is form-encoded again, with lower-case escapes and + for the
            // space, so the angle brackets never appear raw.
            Assert.Contains("comments=%3cENCRYPT%3e+%26+more\r\n", responses);
            Assert.Equal(completedBefore + 1, Completed("Visit"));

            // Copying out moves the stored response into a zip in the results folder.
            ResultsUploadService.CopyOutResponse(UsersData.Instance.LoggedInUser, folder, FolderHelper.ResultsFolder);

            // The responses file is gone once its content is packed.
            Assert.False(File.Exists(Path.Combine(folder, Constants.RESPONSES_FILE)));
            string zip = Directory.GetFiles(FolderHelper.ResultsFolder, "*.zip").Single();
            Assert.EndsWith(".1.zip", zip);
            Assert.StartsWith("Visit.", Path.GetFileName(zip));
        }

        [Fact]
        public void PostedCodesAndClicksRaiseTheirEventsAndFilesOutsideTheSurveyAreRefused()
        {
            SurveyServer.NewSurvey("Codes");
            // The click id is "signaturesave_", a PNG data URL and "_sign", and it is expected to
            // reach HandleClick unchanged.
            string signature = "signaturesave_data:image/png;base64," + Convert.ToBase64String(SurveyServer.Png) + "_sign";
            using (var events = new SurveyServer.Events())
            {
                // Each code is posted with state page=1; BACK is last and is expected to raise no
                // event.
                foreach (int code in new[] { InterviewerCodes.ID_NAVIGATE_SYSTEM_ID, InterviewerCodes.ID_NAVIGATE_RESET, InterviewerCodes.ID_NAVIGATE_SAVE, InterviewerCodes.ID_NAVIGATE_FILE_NOT_FOUND, InterviewerCodes.ID_NAVIGATE_BACK })
                {
                    SurveyServer.Post("/", "code", code.ToString(), "state", "page=1");
                }
                // A signature from a page with no window.external reaches the survey screen's HandleClick.
                SurveyServer.Post("/click", "id", signature);
                // An encoded path out of the survey folder, up to the data folder's Settings.xml.
                SurveyServer.Get("/..%2F..%2F..%2F..%2FSettings.xml", out HttpStatusCode status);

                // The order matches the posts: the four codes map to their events, BACK adds none,
                // and the signature click is recorded by its selection id.
                Assert.Equal(new[] { "ShowSiteId", "ResetSurvey", "ShowSavePartialSurveyDialog", "ErrorSurvey", signature }, events.Raised);
                // The escaped ../ segments must not leave the survey folder, so the server answers
                // 404.
                Assert.Equal(HttpStatusCode.NotFound, status);
                // The state posted with the codes is kept as the interview data.
                Assert.Equal("page=1", SolvaTix.Utils.Locator.Survey.InterviewData);
            }
        }

        [Fact]
        public void DemoSurveySubmitStoresNothing()
        {
            TestEnvironment.Init();
            SurveyManager.Instance.Initialise();
            SolvaTix.Utils.Locator.SelectSurveys.PopulateSurveyList();
            // The second entry of the list built by PopulateSurveyList is used as the demo survey.
            var demo = SolvaTix.Utils.Locator.SelectSurveys.Surveys[1];
            SolvaTix.Utils.Locator.Survey.SetupSurvey(demo.folder, demo.msf);
            MobileServer.Instance.Start(true);
            // The statistics count is taken first so the assert shows the demo submit added none.
            int statsBefore = StatsFile.Read().Count;
            using (var events = new SurveyServer.Events())
            {
                Assert.Contains("signature sign", SurveyServer.Get("/" + SolvaTix.Utils.Locator.Survey.Surveyfilename, out HttpStatusCode status));
                SurveyServer.Post("/", "code", InterviewerCodes.ID_NAVIGATE_CLOSE.ToString(), "state", "page=3&condition=Good");

                // Closing the demo raises DemoSurveySubmit only, not SuccessSurvey.
                Assert.Equal(new[] { "DemoSurveySubmit" }, events.Raised);
            }
            // No responses file is written anywhere under the demo survey folder.
            Assert.Empty(Directory.GetFiles(FolderHelper.GetDemoSurveyFolder(), "responses*", SearchOption.AllDirectories));
            Assert.Equal(statsBefore, StatsFile.Read().Count);
        }

        [Fact]
        public void ChosenPhotoIsResizedAndAttachedAndANonPictureIsCopiedUnchanged()
        {
            SurveyServer.NewSurvey("Photo");
            var survey = SolvaTix.Utils.Locator.Survey;
            string source = Path.Combine(TestEnvironment.DataFolder, "wide.png");
            // A blank 1300x650 PNG.
            File.WriteAllBytes(source, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAABRQAAAKKAQAAAABkVur4AAAAfklEQVR42u3BMQEAAADCoPVPbQZ/oAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAB4DKB3AAG66iMcAAAAAElFTkSuQmCC"));
            // The copy goes into the survey's attachments folder, as a chosen file would.
            string copy = Path.Combine(survey.AttachmentsSavePath(), "wide.png");
            string script = null;
            // The handler keeps the last script the view model asked to run, which holds the page
            // update for the attachment.
            EventHandler<RunJavascriptEventArgs> run = (s, e) => script = e.Script;
            survey.RunJavascript += run;
            try
            {
                // Small resizing writes a scaled copy and returns the height of the page's
                // thumbnail.
                FileSelection.ImageResizeAndCopy(source, copy, ImageSize.Small, out int thumbnailHeight);
                FileSelection.AttachFileToSurvey(copy, UploadType.Photo, "picture_1", "picture", "fileupload_photo_small_picture", thumbnailHeight);

                byte[] png = File.ReadAllBytes(copy);
                // A PNG stores width and height as big-endian 32-bit values at bytes 16–19 and
                // 20–23; the low two bytes of each give 640 and 320, which keeps the 2:1 shape.
                Assert.Equal(640, (png[18] << 8) | png[19]);
                Assert.Equal(320, (png[22] << 8) | png[23]);
                Assert.Equal(25, thumbnailHeight);
                // Attachments is keyed by the field id, here picture_1.
                Assert.Equal(copy, survey.Attachments["picture_1"]);
                // The script puts the file name into the field in [file] tags and adds a delete
                // link that calls MediaClick.
                Assert.Contains("[file]wide.png[/file]", script);
                Assert.Contains("window.external.MediaClick('filedelete_photo_picture')", script);

                // The same file chosen again replaces the copy it lands on, and stays attached.
                FileSelection.ImageResizeAndCopy(source, copy, ImageSize.Small, out thumbnailHeight);
                FileSelection.AttachFileToSurvey(copy, UploadType.Photo, "picture_1", "picture", "fileupload_photo_small_picture", thumbnailHeight);
                Assert.True(File.Exists(copy));
            }
            finally
            {
                // The handler is removed in finally, since the survey view model outlives this
                // test.
                survey.RunJavascript -= run;
            }

            File.WriteAllText(source, "not a picture");
            // A file that is not an image cannot be resized, so height is 0 and the file is copied
            // byte for byte.
            FileSelection.ImageResizeAndCopy(source, copy, ImageSize.Small, out int height);
            Assert.Equal(0, height);
            Assert.Equal("not a picture", File.ReadAllText(copy));
        }

        [Fact]
        public void AButtonWithOnlyASizeOrANumberAfterPhotoNamesTheField()
        {
            // Contrast with "fileupload_photo_small_picture" above: with no part after it, "small"
            // is the field name, the id is name plus "_1", and the size stays Medium.
            FileSelection.ParseUploadClass("fileupload_photo_small", out MediaClickOptions action, out UploadType type, out string id, out string name, out ImageSize size);
            Assert.Equal(("small", "small_1", ImageSize.Medium), (name, id, size));

            // A number after photo is also taken as the name.
            FileSelection.ParseUploadClass("fileupload_photo_5", out action, out type, out id, out name, out size);
            Assert.Equal(("5", "5_1"), (name, id));
        }

        private static int Completed(string survey)
        {
            // Counts Completed entries for the survey across all users.
            return StatsFile.Read().Count(s => s.Type == StatType.Completed && s.SurveyName == survey);
        }
    }

    /// <summary>
    /// A downloaded survey served by the running MobileServer, and HTTP to it.
    /// </summary>
    internal static class SurveyServer
    {
        /// <summary>
        /// A 1x1 PNG.
        /// </summary>
        public static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        private static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false });

        /// <summary>
        /// Signs anna in, puts a survey folder with Name.ini and &lt;name&gt;.msf in her surveys and
        /// starts the server on it.
        /// </summary>
        public static string NewSurvey(string name)
        {
            TestEnvironment.Init();
            SurveyManager.Instance.Initialise();
            // DemoMode is switched off so a submit stores a response and a statistic.
            Settings.Instance.DemoMode = false;
            UsersData.Instance.LoggedInUser = new User { Id = Guid.NewGuid(), Username = "anna", UserId = "7", HashedPassword = "h", EncryptedPassword = "e" };
            string folder = Path.Combine(FolderHelper.SurveyFolder, name);
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, Constants.NAME_FILE), name);
            // Two pages: a Yes/No choice named visit, then an open question named comments.
            File.WriteAllText(Path.Combine(folder, name + ".msf"), "title: " + name + "\r\npage\r\nchoice visit First visit? | Yes | No\r\npage\r\nopen comments Comments\r\n");
            // The survey is set up before the server starts, so the first request serves this
            // survey.
            SolvaTix.Utils.Locator.Survey.SetupSurvey(folder, name + ".msf");
            MobileServer.Instance.Start(true);
            return folder;
        }

        private static string Url(string path)
        {
            // The port is read at call time from the HTTP server's static field.
            return "http://127.0.0.1:" + CsHTTPServer.portNum.ToString() + path;
        }

        public static string Get(string path, out HttpStatusCode status)
        {
            // .Result blocks until the answer arrives; the body is returned for any status,
            // including 404.
            using (HttpResponseMessage response = client.GetAsync(Url(path)).Result)
            {
                status = response.StatusCode;
                return response.Content.ReadAsStringAsync().Result;
            }
        }

        /// <summary>
        /// Posts the name, value pairs as a form and returns the answer's text.
        /// </summary>
        public static string Post(string path, params string[] fields)
        {
            var form = new List<KeyValuePair<string, string>>();
            // Fields go in name, value pairs; an odd count would index past the end at fields[i +
            // 1].
            for (int i = 0; i < fields.Length; i += 2)
            {
                form.Add(new KeyValuePair<string, string>(fields[i], fields[i + 1]));
            }
            using (HttpResponseMessage response = client.PostAsync(Url(path), new FormUrlEncodedContent(form)).Result)
            {
                // Any status other than 200 fails the test at the post itself.
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                return response.Content.ReadAsStringAsync().Result;
            }
        }

        /// <summary>
        /// Records, in order, the survey view model's events raised while it lives; a HandleClick
        /// as its selection.
        /// </summary>
        public sealed class Events : IDisposable
        {
            public readonly List<string> Raised = new List<string>();
            /// <summary>
            /// Each handler is kept in a field so Dispose removes the same delegate it added.
            /// </summary>
            private readonly EventHandler siteId, demo, error, success, reset, save;
            private readonly EventHandler<HandleClickEventArgs> click;

            public Events()
            {
                var survey = SolvaTix.Utils.Locator.Survey;
                survey.ShowSiteId += siteId = (s, e) => Raised.Add("ShowSiteId");
                survey.DemoSurveySubmit += demo = (s, e) => Raised.Add("DemoSurveySubmit");
                survey.ErrorSurvey += error = (s, e) => Raised.Add("ErrorSurvey");
                survey.SuccessSurvey += success = (s, e) => Raised.Add("SuccessSurvey");
                survey.ResetSurvey += reset = (s, e) => Raised.Add("ResetSurvey");
                survey.ShowSavePartialSurveyDialog += save = (s, e) => Raised.Add("ShowSavePartialSurveyDialog");
                // A click is recorded by its SelectionId, so the list mixes event names with click
                // ids.
                survey.HandleClick += click = (s, e) => Raised.Add(e.SelectionId);
            }

            public void Dispose()
            {
                var survey = SolvaTix.Utils.Locator.Survey;
                survey.ShowSiteId -= siteId;
                survey.DemoSurveySubmit -= demo;
                survey.ErrorSurvey -= error;
                survey.SuccessSurvey -= success;
                survey.ResetSurvey -= reset;
                survey.ShowSavePartialSurveyDialog -= save;
                survey.HandleClick -= click;
            }
        }
    }
}
