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
            EventHandler save = (s, e) =>
            {
                survey.PartialSaveName = partialName;
                Assert.True(survey.SavePartialsData());
            };
            survey.ShowSavePartialSurveyDialog += save;
            try
            {
                SurveyServer.Post("/", "code", InterviewerCodes.ID_NAVIGATE_SAVE.ToString(), "state", state);
            }
            finally
            {
                survey.ShowSavePartialSurveyDialog -= save;
            }
            // The survey screen closes.
            survey.Finish();
        }

        [Fact]
        public void SavedPartialIsFoundResumedWithItsDataAndAttachmentsAndGoneAfterSubmit()
        {
            string folder = SurveyServer.NewSurvey("Inspect");
            var survey = SolvaTix.Utils.Locator.Survey;
            var partials = SolvaTix.Utils.Locator.Partials;
            SurveyServer.Post("/signature", "name", "sign", "data", "data:image/png;base64," + Convert.ToBase64String(SurveyServer.Png));
            string signature = survey.Attachments["sign_1"];
            string name = partials.CreateNewPartialName(folder);
            SaveAs("page=2&visit=No", name);

            Assert.Equal("Partial 1", name);
            Assert.True(partials.HasPartials(folder));
            Assert.True(partials.PartialExists("Inspect", name));
            Assert.Equal("Partial 2", partials.CreateNewPartialName(folder));
            Assert.Empty(survey.Attachments);

            partials.LoadPartials();
            partials.Resume(partials.Partials.Single());
            MobileServer.Instance.Start(true);

            Assert.Matches("state: \"page=2(&|\\\\u0026)visit=No\"", SurveyServer.Get("/", out HttpStatusCode status));
            Assert.Equal(signature, survey.Attachments["sign_1"]);
            Assert.True(File.Exists(signature));
            SurveyServer.Post("/", "code", InterviewerCodes.ID_NAVIGATE_CLOSE.ToString(), "state", "page=2&visit=No&comments=done");

            Assert.False(partials.PartialExists("Inspect", name));
            Assert.False(partials.HasPartials(folder));
            Assert.Equal(new[] { signature }, File.ReadAllLines(Path.Combine(folder, Constants.ATTACHMENTS_FILE)));
            Assert.Contains("comments=done", File.ReadAllText(Path.Combine(folder, Constants.RESPONSES_FILE)));
        }

        [Fact]
        public void DeletedPartialTakesItsAttachmentsAndASavedNameIsKeptOnResave()
        {
            string folder = SurveyServer.NewSurvey("Audit");
            var survey = SolvaTix.Utils.Locator.Survey;
            var partials = SolvaTix.Utils.Locator.Partials;
            SaveAs("page=1", "first");
            SurveyServer.Post("/signature", "name", "sign", "data", "data:image/png;base64," + Convert.ToBase64String(SurveyServer.Png));
            string signature = survey.Attachments["sign_1"];
            SaveAs("page=2", "second");

            partials.LoadPartials();
            Assert.Equal(new[] { "first", "second" }, partials.Partials.Select(p => p.PartialSaveName).ToArray());
            partials.Resume(partials.Partials[0]);
            SaveAs("page=3", survey.PartialSaveName);
            partials.LoadPartials();
            Assert.Equal("page=3", partials.Partials[0].SurveyStateData);
            Assert.Equal(2, partials.Partials.Count);

            partials.Delete(partials.Partials[1]);

            Assert.False(File.Exists(signature));
            Assert.False(partials.PartialExists("Audit", "second"));
            Assert.Equal(new[] { "first" }, partials.Partials.Select(p => p.PartialSaveName).ToArray());
            Assert.True(partials.HasPartials(folder));
        }
    }
}
