/*
 * Backs a login screen with username, password and status text exposed as change-notifying
 * properties, plus login and cancel commands. Login marks a login as running, creates a fresh
 * cancellation source, raises WorkStarted, then runs LoginService.Login on a worker task and
 * raises WorkEnded when that task finishes. Cancel acts only while IsLoginRunning is true, and
 * CanCancel follows the same flag. The remember-me choice lives in the shared Settings singleton.
 * RetrieveLogin reads a remembered user id back at startup, and SetLoggedInUser stores or clears
 * that id after a login.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using SymeMex.Localisation;
using SymeMex.Operations.Commands;
using SymeMex.Operations.Services;
using CyveNex;

namespace SymeMex.Models
{
    public class LoginViewModel: BaseViewModel
    {
        private string _username;
        private string _password;
        private string _notifyText;
        private bool _isWarning;
        
        private bool _localLoginOnly;
        private RelayCommand _loginCommand;
        private RelayCommand _cancelCommand;
        /// <summary>
        /// Login raises WorkStarted before the worker task starts. WorkEnded is raised from the
        /// task's continuation in every outcome, including after Cancel.
        /// </summary>
        public event EventHandler WorkStarted;
        public event EventHandler WorkEnded;

        public LoginViewModel()
        {
            Initialize();
        }

        /// <summary>
        /// The command is created on first access and then reused. Its can-execute check is
        /// CanLogin, so login is allowed only when both text fields hold non-whitespace text.
        /// </summary>
        public RelayCommand LoginCommand
        {
            get
            {
                if (_loginCommand == null)
                {
                    _loginCommand = new RelayCommand(param => Login(),
                                                      param => CanLogin);
                }
                return _loginCommand;
            }
        }

        /// <summary>
        /// Whitespace counts as empty: Username "amy" with Password "   " gives false, and so does
        /// a null Username.
        /// </summary>
        public bool CanLogin
        {
            get
            {
                return !String.IsNullOrWhiteSpace(Username) &&
                    !String.IsNullOrWhiteSpace(Password);
            }
        }

        /// <summary>
        /// Returns true only when remember-me is on, a non-empty user Guid is stored, and UsersData
        /// accepts that id. In every other case it returns false without touching UsersData.
        /// </summary>
        public bool RetrieveLogin()
        {
            bool bRet = false;

            if (Settings.Instance.RememberMe)
            {
                if (Settings.Instance.CurrentUser != Guid.Empty)
                {
                    bRet = UsersData.Instance.SetLoggedInUser(Settings.Instance.CurrentUser);
                }
            }

            return bRet;
        }

        public void Login()
        {
            IsLoginRunning = true;
            // A new source is made for each login, so a cancellation requested during an earlier
            // login does not carry over.
            TokenSource=new CancellationTokenSource();
            RaiseWorkStartedEvent();
  
            // The login runs on a worker thread, and can be cancelled until it ends. WorkEnded is
            // raised on the captured synchronization context, normally the UI thread, whether the
            // login succeeded, failed or was cancelled.
            Task.Factory.StartNew(() => LoginService.Login())
                .ContinueWith(t => { IsLoginRunning = false; RaiseWorkEndedEvent(); }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        public RelayCommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand = new RelayCommand(param => Cancel(),
                                                      param => CanCancel());
                }
                return _cancelCommand;
            }
        }

        /// <summary>
        /// Stores the logged-in user's id when remember-me is on, or Guid.Empty otherwise so that
        /// RetrieveLogin finds nothing on the next start, and saves at once. When RememberMe is
        /// true, UsersData.Instance.LoggedInUser must already be set.
        /// </summary>
        internal void SetLoggedInUser()
        {
            Settings.Instance.CurrentUser = Settings.Instance.RememberMe
                ? UsersData.Instance.LoggedInUser.Id : Guid.Empty;
            Settings.Instance.Save();
        }

        internal bool CanCancel()
        {
            return IsLoginRunning;
        }

        /// <summary>
        /// Does nothing unless a login is running. It clears IsLoginRunning right after signalling
        /// the token, before the worker task has ended; the continuation still raises WorkEnded
        /// later.
        /// </summary>
        internal void Cancel()
        {
            if(!IsLoginRunning)
                return;

            if (TokenSource != null)
            {
                TokenSource.Cancel();
                IsLoginRunning = false;
            }
        }

        private void Initialize()
        {
            ClearFields();
        }

        /// <summary>
        /// The constructor calls this, so bound fields start as empty strings rather than null.
        /// </summary>
        public void ClearFields()
        {
            Username = string.Empty;
            Password = string.Empty;
            NotifyText = string.Empty;
            IsWarning = false;
            LoginOK = false;
        }

        /// <summary>
        /// Empties the server URL, turns demo mode off, enables the subscription server flag and
        /// saves all three together.
        /// </summary>
        public void ClearDemoMode()
        {
            Settings.Instance.Url = string.Empty;
            Settings.Instance.DemoMode = false;
            Settings.Instance.UseSubsServer = true;
            Settings.Instance.Save();
        }

        public string Username
        {
            get { return _username; }
            set
            {
                _username = value;
                RaisePropertyChanged("Username");
            }
        }

        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                RaisePropertyChanged("Password");
            }
        }

        public string NotifyText
        {
            get { return _notifyText; }
            set
            {
                _notifyText = value;
                RaisePropertyChanged("NotifyText");
            }
        }

        public bool IsWarning
        {
            get { return _isWarning; }
            set
            {
                _isWarning = value;
                RaisePropertyChanged("IsWarning");
            }
        }

        public bool LocalLoginOnly
        {
            get { return _localLoginOnly; }
            set
            {
                _localLoginOnly = value;
                RaisePropertyChanged("LocalLoginOnly");
            }
        }

        /// <summary>
        /// This property has no backing field: it reads and writes Settings directly and does not
        /// save. The value is persisted when Settings.Save runs, for example in SetLoggedInUser.
        /// </summary>
        public bool RememberMe
        {
            get
            {
                return Settings.Instance.RememberMe;
            }
            set
            {
                Settings.Instance.RememberMe = value;
                RaisePropertyChanged("RememberMe");
            }
        }

        /// <summary>
        /// Shows the localised cancelled text with the warning flag set.
        /// </summary>
        public void ShowCancelLogin()
        {
            SetNotifyText(Resources.LoginInfoCancelled, true);
        }

        public void SetNotifyText(string message, bool isWarning)
        {
            NotifyText = message;
            IsWarning = isWarning;
        }

        /// <summary>
        /// LoginOK and IsLoginRunning are plain auto properties that raise no change notification.
        /// ClearFields resets LoginOK to false.
        /// </summary>
        public bool LoginOK { get; set; }

        public bool IsLoginRunning { get; set; }

        /// <summary>
        /// The null check skips raising the event when no handler is attached. The view model
        /// itself is passed as the sender.
        /// </summary>
        internal void RaiseWorkStartedEvent()
        {
            if (WorkStarted == null)
                return;

            WorkStarted(this, new EventArgs());
        }

        internal void RaiseWorkEndedEvent()
        {
            if (WorkEnded == null)
                return;

            WorkEnded(this, new EventArgs());
        }
    }
}
