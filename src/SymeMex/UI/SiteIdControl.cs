using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using SolvaTix.Utils;
using SymeMex.UI;
using SymeMex.Operations.Services;
using SymeMex.Models;
using System.Windows.Threading;

namespace SymeMex.UI
{
    /// <summary>
    /// Site Id UI
    /// </summary>
	public partial class SiteIdControl : Base
    {
  		public SiteIdControl(MainWindow mainwindow) 
			: base (mainwindow)
		{
			InitializeComponent();
		}

		/// <summary>
		/// The keyboard is shown on first initialisation and again in PoppedScreen when returning
		/// here.
		/// </summary>
		public override void InitialiseControl()
        {
			base.InitialiseControl();

			ShowKeyboard();
        }

        /// <summary>
        /// Popping to this screen
        /// </summary>
        public override void PoppedScreen(bool bClosing)
        {
            base.PoppedScreen(bClosing);

			ShowKeyboard();

            // focus on Id text box
            editTextSiteId.Focus();
        }

        /// <summary>
        /// Hidden screen, close screen down
        /// </summary>
        public override void HiddenScreen()
        {
            base.HiddenScreen();
        }

        // allow focus on text box
        protected override void ControlLoaded(object sender, RoutedEventArgs e)
        {
            base.ControlLoaded(sender, e);

            // focus on Id text box
            editTextSiteId.Focus();
        }

        #region "buttonOK_Click"
        /// <summary>
        /// OK button
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // Empty or whitespace-only input keeps the user on this screen with an error. Other
            // text is stored as typed, without trimming.
            if (string.IsNullOrWhiteSpace(editTextSiteId.Text))
            {
                MessageBox.ShowErrorMessage(SymeMex.Localisation.Resources.SiteIdMessage);
                return;
            }

            // EnteringFrom is set before PopScreen so the receiving screen can tell it was reached
            // from site ID entry.
            Locator.Survey.EnteringFrom = Screen.SiteId;
            Locator.Survey.SiteId = editTextSiteId.Text;

            PopScreen();
        }

        #endregion
        #region "Cancel_Clicked"
        /// <summary>
        /// Handles event to cancel the control
        /// </summary>
        /// <param name="sender">Button that sent event</param>
        /// <param name="e">Args</param>
        private void Cancel_Clicked(object sender, EventArgs e)
        {
            Back_Click();
        }

        #endregion

        /// <summary>
        /// Cancel and Back both return to SelectSurveyControl rather than the previous screen. This
        /// always returns false.
        /// </summary>
        public override bool Back_Click()
        {
            PopFindScreen("SelectSurveyControl");
            return false;
        }
	}
}
