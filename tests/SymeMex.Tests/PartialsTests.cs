/*
 * Drives the partial-save flow end to end through the survey's web endpoint. A test posts the save
 * code to SurveyServer, the survey view model answers by raising its save-dialog event, and the
 * handler in SaveAs names and writes the partial. The Partials view model then lists, resumes,
 * deletes and counts what was written. Both tests use the one Survey and Partials pair from the
 * Locator and open a fresh survey with SurveyServer.NewSurvey before saving.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using SolvaTix;
using SymeMex.Models;
using WebServer;
using Xunit;

namespace SymeMex.Tests
{
    public class PartialsTests
    {
        /// <summary>
        /// Saves the running interview the way the survey screen does when the page posts Save.
        /// </summary>
        private static void SaveAs(string state, string partialName)
        {
            var survey = SolvaTix.Utils.Locator.Survey;
            // The handler acts as the save dialog: it names and writes the partial while the post
            // is still being handled, and fails the test if the write reports false.
            EventHandler save = (s, e) =>
            {
                survey.PartialSaveName = partialName;
                Assert.True(survey.SavePartialsData());
            };
            survey.ShowSavePartialSurveyDialog += save;
            try
            {
                // Posting ID_NAVIGATE_SAVE with the page state is what raises
                // ShowSavePartialSurveyDialog, so the handler has to be attached before this call.
                SurveyServer.Post("/", "code", InterviewerCodes.ID_NAVIGATE_SAVE.ToString(), "state", state);
            }
            finally
            {
                // Detached in finally so that a failed post does not leave a handler behind to
                // name a later save.
                survey.ShowSavePartialSurveyDialog -= save;
            }
            // The survey screen closes.
            survey.Finish();
        }

        [Fact]
        public void SavedPartialIsFoundResumedResavedUnderItsNameAndGoneAfterSubmit()
        {
            string folder = SurveyServer.NewSurvey("Inspect");
            var survey = SolvaTix.Utils.Locator.Survey;
            var partials = SolvaTix.Utils.Locator.Partials;
            // A signature as SurveyUI.HandleSignatureSave attaches it.
            string signature = Path.Combine(survey.AttachmentsSavePath(), "Signature.png");
            File.WriteAllBytes(signature, SurveyServer.Png);
            survey.Attachments["sign_1"] = signature;
            // With no partials in the folder the first proposed name is "Partial 1", as checked
            // below.
            string name = partials.CreateNewPartialName(folder);
            SaveAs("page=1", name);

            Assert.Equal("Partial 1", name);
            Assert.True(partials.HasPartials(folder));
            Assert.True(partials.PartialExists("Inspect", name));
            // Once one partial exists, the next proposed name counts up to "Partial 2".
            Assert.Equal("Partial 2", partials.CreateNewPartialName(folder));
            // Saving empties the live attachment map; the signature comes back on resume, as the
            // later check on sign_1 shows.
            Assert.Empty(survey.Attachments);

            partials.LoadPartials();
            partials.Resume(partials.Partials.Single());
            // Abandoned: the screen clears the state and restarts; the new interview is no partial.
            survey.InterviewData = string.Empty;
            MobileServer.Instance.Start(true);
            Assert.Empty(survey.PartialSaveName);
            // Resuming again sets PartialSaveName back, so the next save replaces this partial
            // under its name instead of adding one; the Single() calls below would throw on a
            // second entry.
            partials.Resume(partials.Partials.Single());
            SaveAs("page=2&visit=No", survey.PartialSaveName);
            partials.LoadPartials();
            partials.Resume(partials.Partials.Single());
            MobileServer.Instance.Start(true);

            Assert.Matches("state: \"page=2(&|\\\\u0026)visit=No\"", SurveyServer.Get("/", out HttpStatusCode status));
            Assert.Equal(signature, survey.Attachments["sign_1"]);
            Assert.True(File.Exists(signature));
            // ID_NAVIGATE_CLOSE submits the interview; the partial is removed, and the attachment
            // list and responses land in the survey folder.
            SurveyServer.Post("/", "code", InterviewerCodes.ID_NAVIGATE_CLOSE.ToString(), "state", "page=2&visit=No&comments=done");

            Assert.False(partials.PartialExists("Inspect", name));
            Assert.False(partials.HasPartials(folder));
            Assert.Equal(new[] { signature }, File.ReadAllLines(Path.Combine(folder, Constants.ATTACHMENTS_FILE)));
            Assert.Contains("comments=done", File.ReadAllText(Path.Combine(folder, Constants.RESPONSES_FILE)));
        }

        [Fact]
        public void DeletedPartialTakesItsAttachmentsAndTheListKeepsNaturalOrder()
        {
            string folder = SurveyServer.NewSurvey("Audit");
            var survey = SolvaTix.Utils.Locator.Survey;
            var partials = SolvaTix.Utils.Locator.Partials;
            // "Partial 10" is saved before "Partial 9", so the order asserted below comes from
            // natural sorting and not from save order; plain string order would put "Partial 10"
            // first.
            SaveAs("page=1", "Partial 10");
            // A signature as SurveyUI.HandleSignatureSave attaches it.
            string signature = Path.Combine(survey.AttachmentsSavePath(), "Signature.png");
            File.WriteAllBytes(signature, SurveyServer.Png);
            // Attached only after the first save, so the signature belongs to "Partial 9" alone.
            survey.Attachments["sign_1"] = signature;
            SaveAs("page=2", "Partial 9");

            partials.LoadPartials();
            Assert.Equal(new[] { "Partial 9", "Partial 10" }, partials.Partials.Select(p => p.PartialSaveName).ToArray());
            // Index 0 is "Partial 9" by the order just asserted; deleting it also removes its
            // signature file, while "Partial 10" stays listed.
            partials.Delete(partials.Partials[0]);

            Assert.False(File.Exists(signature));
            Assert.False(partials.PartialExists("Audit", "Partial 9"));
            Assert.Equal(new[] { "Partial 10" }, partials.Partials.Select(p => p.PartialSaveName).ToArray());
            Assert.True(partials.HasPartials(folder));
        }
    }
}
