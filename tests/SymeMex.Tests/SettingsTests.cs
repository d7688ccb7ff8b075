/*
 * Checks the settings screen's view models against Settings.Instance and its Settings.xml file.
 * Values typed into SettingsViewModel as strings are validated and written by SaveDetails, then
 * read back into a fresh model after Settings.Instance.Load. Each test first calls
 * TestEnvironment.Init, whose returned folder holds Settings.xml. The last test does the same
 * round trip for the server URL screen.
 */
using System.IO;
using SymeMex.Localisation;
using SymeMex.Models;
using Xunit;

namespace SymeMex.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void ValidSettingsAreSavedAndReadBackAfterLoad()
        {
            TestEnvironment.Init();
            var model = new SettingsViewModel();
            model.LoadDetails();
            model.KioskMode = true;
            model.AutoSyncTime = "30";
            model.IdleTimeout = "45";
            model.SubmitMessageType = SubmitMessage.eCustom;
            model.SubmitMessage = "Thank you, next please.";

            // SaveDetails reports success as a bool; Load rereads the saved settings so the new
            // model sees what was written, not what the first model holds.
            Assert.True(model.SaveDetails());
            Settings.Instance.Load();
            var reloaded = new SettingsViewModel();
            reloaded.LoadDetails();

            Assert.True(reloaded.KioskMode);
            Assert.Equal("30", reloaded.AutoSyncTime);
            Assert.Equal("45", reloaded.IdleTimeout);
            Assert.Equal(SubmitMessage.eCustom, reloaded.SubmitMessageType);
            Assert.Equal("Thank you, next please.", reloaded.SubmitMessage);
            // Choosing eCustom is what enables the message field.
            Assert.True(reloaded.SubmitMessageEnabled);
        }

        [Fact]
        public void AnInvalidValueIsRefusedAndNothingIsSaved()
        {
            string file = Path.Combine(TestEnvironment.Init(), "Settings.xml");
            // Saving first gives a file to compare against; every refused save below must leave
            // its text unchanged.
            Settings.Instance.Save();
            string saved = File.ReadAllText(file);
            var model = new SettingsViewModel();

            // Below a minimum, above the battery maximum, not a number, blank custom message.
            foreach (var (field, value) in new[] { ("IdleTimeout", "5"), ("BatteryPercent", "101"), ("AutoSubmitTime", "ten"), ("SubmitMessage", " ") })
            {
                // Each pass reloads the model from the stored settings, so only the one bad field
                // differs from a valid set.
                model.LoadDetails();
                model.KioskMode = true;
                model.SubmitMessageType = SubmitMessage.eCustom;
                model.SubmitMessage = "Thanks";
                // Reflection sets the named string property, letting one loop cover four fields;
                // the field name is the assertion's message, so a failure names the field.
                typeof(SettingsViewModel).GetProperty(field).SetValue(model, value);

                Assert.False(model.SaveDetails(), field);
                Assert.Equal(saved, File.ReadAllText(file));
                // KioskMode was set to true on the model, so false here shows a refused save
                // changes the live settings no more than the file.
                Assert.False(Settings.Instance.KioskMode);
            }
        }

        [Fact]
        public void DefaultsRestoreTheResourceDefaults()
        {
            TestEnvironment.Init();
            var model = new SettingsViewModel();
            model.LoadDetails();
            model.KioskMode = true;
            model.UseSurveySettings = false;
            model.IdleTimeout = "90";
            model.SubmitMessageType = SubmitMessage.eNone;
            model.TimeoutMessage = "Bye";
            Assert.True(model.SaveDetails());

            // Load after SetDefaults shows the defaults were written to the file, not just set on
            // the model.
            model.SetDefaults();
            Settings.Instance.Load();

            // The defaults are held as strings in Resources and parsed here to compare with the
            // typed settings.
            Assert.Equal(bool.Parse(Resources.SettingsDefaultKioskMode), Settings.Instance.KioskMode);
            Assert.Equal(bool.Parse(Resources.SettingsDefaultUseSurveySettings), Settings.Instance.UseSurveySettings);
            Assert.Equal(int.Parse(Resources.SettingsDefaultIdle), Settings.Instance.IdleTimeout);
            Assert.Equal(int.Parse(Resources.SettingsDefaultSyncBattery), Settings.Instance.BatteryPercent);
            Assert.Equal(SubmitMessage.eDefault, Settings.Instance.SubmitMessageType);
            Assert.Equal(Resources.SubmitMessageDefault, Settings.Instance.SubmitMessage);
            Assert.Equal(Resources.SettingsDefaultTimeoutMessage, Settings.Instance.TimeoutMessage);
        }

        [Fact]
        public void ServerUrlScreenSavesUrlAndDirectoryChoice()
        {
            TestEnvironment.Init();
            var model = new SetURLViewModel();
            model.Load();
            // The leading and trailing spaces check that Save trims the URL, as the assertion
            // after reloading shows.
            model.Url = " http://127.0.0.1:8088/CyveNexServer/WebServiceSurveys.asmx ";
            model.UseSubsServer = true;

            model.Save();
            Settings.Instance.Load();
            model.Load();

            Assert.Equal("http://127.0.0.1:8088/CyveNexServer/WebServiceSurveys.asmx", model.Url);
            Assert.True(model.UseSubsServer);
        }
    }
}
