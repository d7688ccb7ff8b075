using SymeMex.Models;

namespace SolvaTix.Utils
{
    /// <summary>
    /// The shared view models, for code that has no ViewModelLocator resource at hand.
    /// </summary>
    public static class Locator
    {
        /// <summary>
        /// One ViewModelLocator for the whole process, created by the static initializer. Every
        /// property below reads through it and holds no view model of its own.
        /// </summary>
        static readonly ViewModelLocator locator = new ViewModelLocator();

        public static LoginViewModel Login { get { return locator.Login; } }

        public static SettingsViewModel Settings { get { return locator.Settings; } }

        public static SelectSurveyViewModel SelectSurveys { get { return locator.SelectSurveys; } }

        public static SyncViewModel Sync { get { return locator.Sync; } }

        public static SetURLViewModel SetURL { get { return locator.SetURL; } }

        public static AboutViewModel About { get { return locator.About; } }

        public static StatsViewModel Stats { get { return locator.Stats; } }

        public static SurveyViewModel Survey { get { return locator.Survey; } }

        public static ManagePartialsViewModel Partials { get { return locator.Partials; } }

        public static MicrophoneViewModel Microphone { get { return locator.Microphone; } }
    }
}
