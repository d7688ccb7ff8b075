/*
 * The survey list screen hooks the survey-start and sync-completed events when it is initialised
 * and unhooks them when it unloads. It refreshes the list after each sync and whenever it is shown
 * again after another screen. A survey chosen from the list, or one named by the command-line
 * overload, is set up on the survey view model along with the command-line options. It then opens
 * either the partial-saves screen or the survey screen.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using CyveNex;
using SymeMex.Models;

namespace SymeMex.UI
{
    /// <summary>
    /// The survey list. Choosing a survey opens it, or its saved interviews when it has any.
    /// </summary>
    public partial class SelectSurveyControl : Base
    {
        public SelectSurveyControl(MainWindow mainwindow)
            : base(mainwindow)
        {
            InitializeComponent();
            SetUseBack(false);
            buttonLeaveDemo.Visibility = Settings.Instance.DemoMode ? Visibility.Visible : Visibility.Collapsed;
        }

        public override void InitialiseControl()
        {
            base.InitialiseControl();
            // Removing each handler before adding it keeps one subscription when InitialiseControl
            // runs again, so a single choice does not open the survey twice.
            Locator.SelectSurveys.SurveyStart -= OnSurveyStart;
            Locator.SelectSurveys.SurveyStart += OnSurveyStart;
            Locator.Sync.SyncCompleted -= OnSyncCompleted;
            Locator.Sync.SyncCompleted += OnSyncCompleted;
            Locator.SelectSurveys.PopulateSurveyList();
        }

        public override void PoppedScreen(bool bClosing)
        {
            base.PoppedScreen(bClosing);
            // Cleared so that choosing the same survey again counts as a new choice.
            Locator.SelectSurveys.SelectedItem = null;
            // Refilled so the list shows any change made while another screen was on top.
            Locator.SelectSurveys.PopulateSurveyList();
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Unhooked so the shared view models stop calling into this control once it is gone.
            Locator.SelectSurveys.SurveyStart -= OnSurveyStart;
            Locator.Sync.SyncCompleted -= OnSyncCompleted;
        }

        private void OnSyncCompleted(object sender, EventArgs e)
        {
            Locator.SelectSurveys.PopulateSurveyList();
        }

        private void OnSurveyStart(object sender, EventArgs e)
        {
            SurveyData survey = Locator.SelectSurveys.SelectedItem;
            if (survey != null)
            {
                // HasPartials only allows the partials screen; OpenSurvey still checks for partial
                // saves in the survey's folder.
                OpenSurvey(survey, survey.HasPartials);
            }
        }

        /// <summary>
        /// Opens a survey named by its folder, name, display name or survey file (the command
        /// line's survey); partialName is not used. With showPartials a survey that has partial
        /// saves opens on the ManagePartials screen.
        /// </summary>
        public void OpenSurvey(string survey, string partialName, bool showPartials)
        {
            // An empty list is filled first, so a lookup made before the screen has loaded the
            // list can still match.
            if (Locator.SelectSurveys.Surveys.Count == 0)
            {
                Locator.SelectSurveys.PopulateSurveyList();
            }
            // Takes the first survey, in list order, whose folder name, name, display name or
            // survey file name equals the argument, ignoring case. For example, "Demo1" matches
            // folder "x/demo1" or file "demo1.msf". A null msf is passed on as an empty string.
            SurveyData found = Locator.SelectSurveys.Surveys.FirstOrDefault(s =>
                new[] { Path.GetFileName(s.folder), s.name, s.displayname, Path.GetFileNameWithoutExtension(s.msf ?? string.Empty) }
                    .Any(n => string.Equals(n, survey, StringComparison.OrdinalIgnoreCase)));
            if (found == null)
            {
                MessageBox.ShowErrorMessage(SymeMex.Localisation.Resources.SurveyNotFoundMessage + " " + survey);
                return;
            }
            OpenSurvey(found, showPartials);
        }

        private void OpenSurvey(SurveyData survey, bool showPartials)
        {
            Locator.Survey.SetupSurvey(survey.folder, survey.msf);
            // The command line's -c, -i and -o apply to every survey opened.
            Locator.Survey.CloseAfter = MainWindow.bCloseAfter;
            Locator.Survey.SiteId = MainWindow.strSiteId;
            // A negative timeout leaves the view model's own value in place; 0 or more replaces
            // it.
            if (MainWindow.nTimeout >= 0)
            {
                Locator.Survey.TimeoutRunningSurvey = MainWindow.nTimeout;
            }
            // Opens the partials screen only when the caller asks for it and the folder holds
            // partial saves; otherwise opens the survey screen.
            if (showPartials && Locator.Partials.HasPartials(survey.folder))
            {
                GoToScreen(Screen.ManagePartials);
                return;
            }
            GoToScreen(Screen.Survey);
        }

        private void buttonSettings_Click(object sender, RoutedEventArgs e)
        {
            GoToScreen(Screen.Settings);
        }

        private void buttonStatistics_Click(object sender, RoutedEventArgs e)
        {
            GoToScreen(Screen.Statistics);
        }

        private void buttonHelp_Click(object sender, RoutedEventArgs e)
        {
            GoToScreen(Screen.Help);
        }

        private void buttonAbout_Click(object sender, RoutedEventArgs e)
        {
            GoToScreen(Screen.About);
        }

        private void buttonLeaveDemo_Click(object sender, RoutedEventArgs e)
        {
            // Demo mode is cleared first, then the stack is popped back to the screen named
            // "LoginUI".
            Locator.Login.ClearDemoMode();
            PopFindScreen("LoginUI");
        }
    }
}
