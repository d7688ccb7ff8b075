using System.IO;
using System.Windows;
using SolvaTix;
using SymeMex.Models;

namespace SymeMex.UI
{
    /// <summary>
    /// The partial saves of the survey in Locator.Survey: resume one, delete one, or start a new
    /// interview. A paused survey, or one whose survey file is gone, only lets its partials be
    /// finished or deleted.
    /// </summary>
    public partial class ManagePartials : Base
    {
        public ManagePartials(MainWindow mainwindow)
            : base(mainwindow)
        {
            InitializeComponent();
        }

        public override void InitialiseControl()
        {
            base.InitialiseControl();
            Refresh();
        }

        public override void PoppedScreen(bool bClosing)
        {
            base.PoppedScreen(bClosing);
            if (bClosing)
            {
                return;
            }
            Refresh();
            // Back from a survey that used up the last partial: nothing is left to manage.
            if (Locator.Partials.Partials.Count == 0)
            {
                PopScreen();
            }
        }

        private void Refresh()
        {
            Locator.Partials.LoadPartials();
            bool canRun = File.Exists(Path.Combine(Locator.Survey.Surveyfoldername, Locator.Survey.Surveyfilename));
            buttonResume.IsEnabled = canRun;
            buttonNew.Visibility = canRun && !FolderHelper.SurveyPaused(Locator.Survey.Surveyfoldername) ? Visibility.Visible : Visibility.Collapsed;
        }

        private void buttonResume_Click(object sender, RoutedEventArgs e)
        {
            if (Locator.Partials.SelectedPartial != null)
            {
                Locator.Partials.Resume(Locator.Partials.SelectedPartial);
                GoToScreen(Screen.Survey);
            }
        }

        private void buttonDelete_Click(object sender, RoutedEventArgs e)
        {
            if (Locator.Partials.SelectedPartial != null && MessageBox.ShowMessageWithCancel(SymeMex.Localisation.Resources.PartialDeleteMessage) == MessageBoxResult.OK)
            {
                Locator.Partials.Delete(Locator.Partials.SelectedPartial);
                if (Locator.Partials.Partials.Count == 0)
                {
                    PopScreen();
                }
            }
        }

        private void buttonNew_Click(object sender, RoutedEventArgs e)
        {
            Locator.Survey.Finish();
            GoToScreen(Screen.Survey);
        }
    }
}
