/*
 * Runs SurveyManager.Instance.Initialise on a data folder set up by TestEnvironment.Init. A fresh
 * folder gets default settings, and files from version 4 are imported once into current settings,
 * users and statistics. Version.txt decides whether the full start runs again. The last test
 * checks the survey list built from folders and marker files under FolderHelper.SurveyFolder and
 * FolderHelper.PartialsFolder.
 */
using System.IO;
using System.Linq;
using CyveNex;
using SolvaTix;
using Xunit;

namespace SymeMex.Tests
{
    public class StartTests
    {
        [Fact]
        public void FreshDataFolderGetsTheDefaultSettings()
        {
            string data = TestEnvironment.Init();

            SurveyManager.Instance.Initialise();

            Assert.True(File.Exists(Path.Combine(data, "Settings.xml")));
            Assert.True(Settings.Instance.DemoMode);
            // 10 responses is the default that a new Settings.xml gets.
            Assert.Equal(10, Settings.Instance.SyncNoResponses);
        }

        [Fact]
        public void Version4FilesAreImportedOnce()
        {
            string data = TestEnvironment.Init();
            Directory.CreateDirectory(Path.Combine(data, "Users"));
            File.WriteAllText(Path.Combine(data, "Version.txt"), "v4.6");
            File.WriteAllText(Path.Combine(data, "Settings.txt"), "URL:https://sync.example/wh\nSYNCNORESPONSES:3\nHIDESUBMITMESSAGE:YES\nDEMOMODE:NO\n");
            // The second line is malformed, so only anna is expected to be imported.
            File.WriteAllText(Path.Combine(data, "Users.txt"), "anna,hash,7,enc\nbad line\n");
            File.WriteAllText(Path.Combine(data, "Statistics.txt"), "01/02/2024,10:00,anna,Survey,C,2\n01/02/2024,11:00,anna,Survey,U,2\n");

            SurveyManager.Instance.Initialise();
            // A second run must not import again; every check below holds after it.
            SurveyManager.Instance.Initialise();

            Assert.Equal("https://sync.example/wh", Settings.Instance.Url);
            // SYNCNORESPONSES:3 from the old file is not taken, so the default 10 stays.
            Assert.Equal(10, Settings.Instance.SyncNoResponses);
            // HIDESUBMITMESSAGE:YES turns into no submit message.
            Assert.Equal(SubmitMessage.eNone, Settings.Instance.SubmitMessageType);
            Assert.False(Settings.Instance.DemoMode);
            Assert.Equal(new[] { "anna" }, UsersData.Instance.GetUserNames());
            Assert.Equal(new[] { StatType.Completed, StatType.Uploaded }, StatsFile.Read().Select(s => s.Type).ToArray());
            // Version.txt is rewritten with the current version, which marks the import as done.
            Assert.Equal(AppData.Version, File.ReadAllText(Path.Combine(data, "Version.txt")));
            Assert.False(File.Exists(Path.Combine(data, "Settings.txt")));
            // The old statistics lines are kept in StatsBackup.txt, starting with the first row.
            Assert.StartsWith("01/02/2024,10:00", File.ReadAllText(Path.Combine(data, "StatsBackup.txt")));
        }

        [Fact]
        public void AnEmptyVersionFileStillLeadsToAFullStart()
        {
            string data = TestEnvironment.Init();
            SurveyManager.Instance.Initialise();
            Directory.CreateDirectory(Path.Combine(data, "Users"));
            File.WriteAllText(Path.Combine(data, "Version.txt"), string.Empty);
            // Setting DemoMode to false and seeing it true again afterwards shows the empty
            // version file made the defaults apply again.
            Settings.Instance.DemoMode = false;

            SurveyManager.Instance.Initialise();

            Assert.Equal(AppData.Version, File.ReadAllText(Path.Combine(data, "Version.txt")));
            Assert.True(Settings.Instance.DemoMode);
        }

        [Fact]
        public void SurveyListSortsNaturallyAndHidesPausedSurveysWithoutPartials()
        {
            TestEnvironment.Init();
            SurveyManager.Instance.Initialise();
            foreach (string folder in new[] { "Survey 10", "Survey 2", "snfield_visit", "Paused", "PausedWithPartial" })
            {
                Directory.CreateDirectory(Path.Combine(FolderHelper.SurveyFolder, folder));
            }
            // The folder with Name.ini is listed as "Field visit", not under its folder name.
            File.WriteAllText(Path.Combine(FolderHelper.SurveyFolder, "snfield_visit", "Name.ini"), "snfield_visit");
            // Paused.ini marks a survey paused; the plain one is hidden, while the one with a file
            // in its partials folder stays listed.
            File.WriteAllText(Path.Combine(FolderHelper.SurveyFolder, "Paused", "Paused.ini"), "");
            File.WriteAllText(Path.Combine(FolderHelper.SurveyFolder, "PausedWithPartial", "Paused.ini"), "");
            Directory.CreateDirectory(Path.Combine(FolderHelper.PartialsFolder, "PausedWithPartial"));
            File.WriteAllText(Path.Combine(FolderHelper.PartialsFolder, "PausedWithPartial", "p1.xml"), "");

            var names = SurveyManager.Instance.GetListSurveys().Select(s => s.displayname).ToList();

            // "Survey 2" before "Survey 10" shows natural ordering, and "Field visit" first shows
            // the display names are what get sorted.
            Assert.Equal(new[] { "Field visit", "PausedWithPartial", "Survey 2", "Survey 10" }, names);
        }
    }
}
