using System.Windows.Navigation;

namespace SymeMex.UI
{
    public partial class SurveyUI
    {
        /// <summary>
        /// Runs when the browser has loaded a page. Once the survey page (not the placeholder text,
        /// which has no address) is in, it takes the focus and the idle timer starts.
        /// </summary>
        private void webview_LoadCompleted(object sender, NavigationEventArgs e)
        {
            if (e.Uri == null)
            {
                return;
            }
            webview.Focus();
            Locator.Survey.TryStartTimer();
        }
    }
}
