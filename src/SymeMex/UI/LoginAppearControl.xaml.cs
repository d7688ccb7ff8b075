/*
 * Local login screen. The typed credentials go to the shared login view model with LocalLoginOnly
 * set, and the screen then waits for that model's WorkEnded event. On a successful result it
 * clears the fields, resets and restarts the survey timer and pops itself. If a user is already
 * logged in, only that username can be used.
 */
using SolvaTix.Utils;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace SymeMex.UI
{
    public partial class LoginAppearControl
    {
        public LoginAppearControl(MainWindow mainwindow)
            : base(mainwindow)
        {
            InitializeComponent();
            SetUseBack(false);

            this.editTextPassword.PasswordChanged += new RoutedEventHandler(this.OnPasswordChanged);
            // With a logged-in user present, the username is filled in and locked, so only the
            // password can be entered.
            if (CyveNex.UsersData.Instance.LoggedInUser != null)
            {
                var user = CyveNex.UsersData.Instance.LoggedInUser;
                this.editTextUsername.Text = user.Username;
                this.editTextUsername.IsEnabled = false;
            }
        }

        public override void InitialiseControl()
        {
            base.InitialiseControl();
            ShowKeyboard();
        }

        protected override void ControlLoaded( object sender, RoutedEventArgs e )
        {
            base.ControlLoaded( sender, e );
            editTextUsername.Focus();
            // Set true while this screen is shown, and cleared only after a successful login in
            // OnLoginOK.
            MainWindow.ShowingLoginPage = true;
        }

        public override void PoppedScreen( bool bClosing )
        {
            // Detach the WorkEnded handler added in OnDataContextChanged, so that login results
            // raised after this screen has gone no longer reach it.
            Locator.Login.WorkEnded -= OnLoginOK;
            base.PoppedScreen( bClosing );
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Locator.Login.WorkEnded += OnLoginOK;
        }

        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            lblHasPassword.Content = (string.IsNullOrWhiteSpace(((PasswordBox)sender).Password)) ? "" : "yes";
        }

        private void buttonLogin_Click(object sender, RoutedEventArgs e)
        {
            Locator.Login.Username = editTextUsername.Text;
            Locator.Login.Password = editTextPassword.Password;
            Locator.Login.LocalLoginOnly = true;
            if (Locator.Login.LoginCommand.CanExecute(this))
            {
                Locator.Login.LoginCommand.Execute(this);
            }
        }

        private void OnLoginOK(object sender, EventArgs e)
        {
            // Nothing happens when LoginOK is false, which leaves the screen open for another try.
            if (Locator.Login.LoginOK)
            {
                Locator.Login.ClearFields();
                MainWindow.ShowingLoginPage = false;
                
                // Resetting the pause count to zero before TryStartTimer lets the survey timer
                // start again after the login.
                SolvaTix.Utils.Locator.Survey.TimerPauseCount = 0;
                SolvaTix.Utils.Locator.Survey.TryStartTimer();

                PopScreen(Data);

            }
        }

        private void ShowHidePasswordClick(object sender, RoutedEventArgs e)
        {
            // The plain-text box and the password box swap visibility and copy the text across, so
            // edits made in either view carry over to the other.
            if (showTextPassword.Visibility == Visibility.Hidden)
            {
                showTextPassword.Visibility = Visibility.Visible;
                editTextPassword.Visibility = Visibility.Hidden;
                showTextPassword.Text = editTextPassword.Password;

                imgShowHide.Source = new BitmapImage(new Uri("/Resources/HideIconLarge.png", UriKind.Relative));
            }
            else if (showTextPassword.Visibility == Visibility.Visible)
            {
                showTextPassword.Visibility = Visibility.Hidden;
                editTextPassword.Visibility = Visibility.Visible;
                editTextPassword.Password = showTextPassword.Text;

                imgShowHide.Source = new BitmapImage(new Uri("/Resources/ShowIconLarge.png", UriKind.Relative));
            }
        }

        #region Platform Specific Code

        protected void DoPlatformSpecificTick()
        {
        }

        #endregion
        #region Public properties

        public string HasPassword { get; set; }

        #endregion
    }
}
