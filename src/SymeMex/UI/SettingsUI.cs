/*
 * Hosts the settings screen, with the values held and saved by Locator.Settings. Leaving through
 * Back saves first and stays on the screen if the save fails or a text box is being edited.
 */
using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Data;
using SolvaTix.Utils;
using SymeMex.Models;
using SymeMex.Operations.Services;
using SymeMex.UI;
using SymeMex.Localisation;

namespace SymeMex.UI
{
    /// <summary>
    /// Settings Control
    /// </summary>
	public partial class SettingsUI : Base
    {
        bool bGotFocus;

		public SettingsUI(MainWindow mainwindow) 
			: base (mainwindow)
		{
			InitializeComponent();

            // add a mouse up handler so we are notified when the submit message button has been touched
            segmentedbuttonSubmitMessage.AddHandler(Button.MouseUpEvent, new MouseButtonEventHandler(OnTouchSubmitMessage), true);

            Locator.Settings.LoadDetails();

            buttonDefaults.AddHandler(Button.MouseUpEvent, new MouseButtonEventHandler(buttonDefaults_Click), true);

            // remember me
            if (Settings.Instance.RememberMe)
            {
                buttonEnableAppTimeout.IsEnabled = false;
                // The binding is removed first so the forced false stays a local value and is not
                // replaced from the settings model.
                BindingOperations.ClearBinding(buttonEnableAppTimeout, OnOffControl.SelectedProperty);
                buttonEnableAppTimeout.Selected = false;
            }
        }

		public void OnTouchSubmitMessage(object sender, EventArgs e)
		{
			Locator.Settings.SetSubmitMessageText();
		}

        private void buttonDefaults_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxResult.OK == MessageBox.ShowMessageYesNo(SymeMex.Localisation.Resources.SettingsResetDefaultsMessage))
            {
                Locator.Settings.SetDefaults();
            }
        }
		
        private void OnTextBoxGotFocus(object sender, RoutedEventArgs e)
        {
            bGotFocus = true;
        }

        private void OnTextBoLostFocus(object sender, RoutedEventArgs e)
        {
            bGotFocus = false;
        }

		public override bool Back_Click()
		{
            // While a text box has focus the screen is neither saved nor left.
            if (!bGotFocus)
            {
                // Set before saving and reset on failure, so the value returned below tells the
                // caller whether the screen was actually left.
                Locator.Settings.IsExitingScreen = true;
                if (Locator.Settings.SaveDetails())
                {
                    base.Back_Click();
                }
                else
                {
                    Locator.Settings.IsExitingScreen = false;
                }
            }

			return Locator.Settings.IsExitingScreen;
		}
	}
}
