using System;
using System.Windows;
using SymeMex.Models;

namespace SymeMex.UI
{
    /// <summary>
    /// Sign-in screen. A successful sign-in started here stores the remembered user and replaces
    /// this screen with the survey list.
    /// </summary>
    public partial class LoginUI : Base
    {
        /// <summary>
        /// Set when this screen started the login, so a login started elsewhere (the command line,
        /// LoginAppearControl) is left to its own handler.
        /// </summary>
        bool bLoginStarted;

        public LoginUI(MainWindow mainwindow)
            : base(mainwindow)
        {
            InitializeComponent();
            SetUseBack(false);
            Locator.Login.WorkEnded += OnLoginEnded;
        }

        protected override void ControlLoaded(object sender, RoutedEventArgs e)
        {
            base.ControlLoaded(sender, e);
            editTextUsername.Focus();
        }

        private void buttonLogin_Click(object sender, RoutedEventArgs e)
        {
            Locator.Login.Password = editTextPassword.Password;
            Locator.Login.LocalLoginOnly = false;
            if (Locator.Login.LoginCommand.CanExecute(this))
            {
                bLoginStarted = true;
                Locator.Login.LoginCommand.Execute(this);
            }
        }

        private void OnLoginEnded(object sender, EventArgs e)
        {
            if (!bLoginStarted)
            {
                return;
            }
            bLoginStarted = false;
            editTextPassword.Clear();

            if (Locator.Login.LoginOK)
            {
                Locator.Login.WorkEnded -= OnLoginEnded;
                Locator.Login.SetLoggedInUser();
                Locator.Login.ClearFields();
                PopFindScreen("SelectSurveyControl");
            }
        }

        private void buttonSetURL_Click(object sender, RoutedEventArgs e)
        {
            GoToScreen(Screen.SetURL);
        }
    }
}
