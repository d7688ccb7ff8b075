/*
 * Runs the sync sequence and the auto-sync wait, and reports progress through events and
 * SyncLabelText. Sync checks CanSync and cancels any pending auto-sync wait, then DoSyncTask takes
 * over. DoSyncTask makes a new CancellationTokenSource, which Cancel and RaiseSyncErrorEvent also
 * use, checks the connection, then runs the key check, the result upload and the survey download
 * in order. Each step runs only if no error or cancellation came before it. After a seven-second
 * pause the run ends, and with auto-sync on it waits SyncTime on the same token before raising
 * StartAutoSync. IsSyncRunning, IsAutoSyncTimerRunning and SyncHasError are the flags the command
 * predicates read.
 */
using System;
using System.Management;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using SolvaTix;
using SymeMex.Localisation;
using SymeMex.Operations;
using SymeMex.Operations.Commands;
using SymeMex.Operations.Services;
using CyveNex;
using SolvaTix.Utils;
using TinyIoC;
using System.Threading;
using SymeMex.Platform;

namespace SymeMex.Models
{
    public class SyncViewModel : BaseViewModel
    {
        private RelayCommand _syncCommand = null;
        private RelayCommand _cancelCommand = null;

        public event EventHandler WorkStarted;
        public event EventHandler WorkEnded;
        public event EventHandler SyncCompleted;
        public event EventHandler SyncError;
        public event EventHandler StartAutoSync;

        public RelayCommand SyncCommand
        {
            get
            {
                if (_syncCommand == null)
                {
                    // The command is built once, on first access. Its can-execute check reads
                    // CanSync each time it is asked.
                    _syncCommand = new RelayCommand(async (param) => await this.Sync(), (param) => this.CanSync);
                }

                return _syncCommand;
            }
        }

        public RelayCommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    // Built once on first access; it can run only while a sync or an auto-sync
                    // wait is active.
                    _cancelCommand = new RelayCommand((param) => this.Cancel(), (param) => this.CanCancel());
                }

                return _cancelCommand;
            }
        }

        public SyncViewModel()
        {
            Initialise();
        }

        private void Initialise()
        {
            ClearViewModel();
        }

        private bool _isSyncRunning;
        public bool IsSyncRunning
        {
            get { return _isSyncRunning; }
            set
            {
                _isSyncRunning = value;
                RaisePropertyChanged("IsSyncRunning");
            }
        }

        private string _syncLabelText;
        public string SyncLabelText
        {
            get { return _syncLabelText; }
            set
            {
                _syncLabelText = value;
                RaisePropertyChanged("SyncLabelText");
            }
        }

        #region Helper Methods - ViewModel

        /// <summary>
        /// Clears the sync label and the running state.
        /// </summary>
        internal void ClearViewModel()
        {
            // The label is cleared on the field without notification. The running flag goes
            // through its setter, so bindings are told.
            _syncLabelText = string.Empty;
            IsSyncRunning = false;
        }
        #endregion

        #region RaiseEvent Handlers
        internal void RaiseWorkStartedEvent()
        {
            DispatchAdapter.Invoke(() =>
            {
                if (WorkStarted != null)
                {
                    WorkStarted(this, new EventArgs());
                }
            });
        }

        internal void RaiseSyncErrorEvent()
        {
            RaiseSyncErrorEvent(string.Empty);
        }

        internal void RaiseSyncErrorEvent(string message)
        {
            // SyncHasError is set first so DoSyncTask's checks skip the remaining steps.
            // Cancelling the token below also stops the step in progress.
            SyncHasError = true;
            if (string.IsNullOrWhiteSpace(message))
            {
                // A null, empty or whitespace message falls back to a generic label.
                SyncLabelText = "Sync Error";
            }
            else
            {
                SyncLabelText = message;
            }

            // A failure to cancel is only logged, so the SyncError event is still raised.
            try
            {
                if (TokenSource != null)
                {
                    TokenSource.Cancel();
                }
            }
            catch (Exception ex)
            {
                Logging.Instance.LogMessage("RaiseSyncErrorEvent: Could not cancel tokensource: " + ex.ToString());
            }

            if (SyncError != null)
            {
                try
                {
                    // Exceptions from handlers are caught and logged rather than passed to the
                    // caller.
                    DispatchAdapter.Invoke(() =>
                    {
                        SyncError(this, new EventArgs());
                    });
                }
                catch (Exception ex)
                {
                    Logging.Instance.LogMessage("RaiseSyncErrorEvent: Could not invoke syncerror: " + ex.ToString());
                }
            }
        }

        internal void RaiseSyncCompletedEvent()
        {
            DispatchAdapter.Invoke(() =>
            {
                if (SyncCompleted != null)
                {
                    SyncCompleted(this, new EventArgs());
                }
            });
        }

        internal void RaiseWorkEndedEvent()
        {
            DispatchAdapter.Invoke(() =>
            {
                if (WorkEnded != null)
                {
                    WorkEnded(this, new EventArgs());
                }
            });
        }

        internal void RaiseStartAutoSyncEvent()
        {
            // Unlike the other raisers, this one calls handlers directly, without DispatchAdapter,
            // on whatever thread finishes the auto-sync wait.
            if (StartAutoSync != null)
            {
                StartAutoSync(this, new EventArgs());
            }
        }

        #endregion

        #region AutoSync

        internal bool AutoSyncEnabled { get { return Settings.Instance.AutoSendResponses; } }
        internal int SyncTime
        {
            get
            {
                // One minute is used whenever the setting is below 1.
                int time = 1; //default if Resources entry is invalid
                try
                {
                    if (Settings.Instance.AutoSyncTime >= 1)
                    {
                        time = Settings.Instance.AutoSyncTime;
                    }

                    // When UseSubsServer is on, any time at or below
                    // Constants.DEFAULT_AUTOSYNC_MIN_TIME is raised to that constant.
                    if (Settings.Instance.UseSubsServer && time <= Constants.DEFAULT_AUTOSYNC_MIN_TIME)
                    {
                        time = Constants.DEFAULT_AUTOSYNC_MIN_TIME;
                    }

                    Logging.Instance.LogMessage("Setting sync time to " + time + " minutes");
                }
                catch (Exception ex)
                {
                    Logging.Instance.LogMessage("Resources entry Settings.Instance.AutoSyncTime is invalid" + ex.ToString());
                }

                // Example: an AutoSyncTime of 5 with no subs server returns 300000 milliseconds.
                return time * (60000); //minutes -> milliseconds
            }
        }

        #endregion

        /// <summary>
        /// Whether a sync can be started.
        /// </summary>
        public bool CanSync
        {
            get
            {
                // Demo mode, no logged-in user, or a sync already running each block a new sync.
                return (!Settings.Instance.DemoMode) && UsersData.Instance.IsLoggedIn() && (!this.IsSyncRunning);
            }
        }

        /// <summary>
        /// Starts the Sync. If login is required, it initially tries to login first.
        /// </summary>
        public async Task Sync()
        {
            if (this.CanSync)
            {
                // The flag is set before any await, so a second call made during this run fails
                // CanSync.
                this.IsSyncRunning = true;

                // A pending auto-sync wait is cancelled through the previous token source before
                // DoSyncTask replaces that source.
                if (this.IsAutoSyncTimerRunning)
                {
                    await Task.Run(() =>
                    {
                        this.TokenSource.Cancel();
                    });
                }

                await this.DoSyncTask();

                return;
            }
            return;
        }

        public bool SyncHasError { get; set; }

        private async Task DoSyncTask()
        {
            // A new source is made for every run. Cancel and RaiseSyncErrorEvent act on whichever
            // source is current.
            this.TokenSource = new CancellationTokenSource();
            CancellationToken token = this.TokenSource.Token;

            try
            {
                IsSyncRunning = true;

                SyncHasError = false;
                this.RaiseWorkStartedEvent();

                token.ThrowIfCancellationRequested();

                var network = TinyIoCContainer.Current.Resolve<INetwork>();
                // When no user is logged in, a null URL is passed.
                if (!network.CheckConnection(UsersData.Instance.LoggedInUser?.Url))
                {
                    // On no connection, none of the steps run and SyncCompleted is not raised.
                    this.RaiseSyncErrorEvent(Resources.SyncLabelNoConnection);
                }
                else
                {
                    // Each step runs on the thread pool with the run's token. If the token is
                    // cancelled, the await throws OperationCanceledException, which the catch
                    // below turns into the cancelled label.
                    await Task.Run(() => EncryptionKeyService.CheckEncryptionKey(token), token);

                    // These checks stop later steps once an earlier step has raised an error or
                    // the run was cancelled.
                    if (!SyncHasError && !token.IsCancellationRequested)
                        await Task.Run(() => ResultsUploadService.SendResults(token), token);

                    if (!SyncHasError && !token.IsCancellationRequested)
                        await Task.Run(() => SurveyUpdateService.DownloadSurveys(token), token);
                }

                // SyncCompleted is raised only when no error was reported during the run.
                if (!SyncHasError)
                {
                    this.RaiseSyncCompletedEvent();
                }

                // wait for a few seconds so the user can read the sync label
                await Task.Run(() => Task.Delay(7000).Wait());

                this.RaiseWorkEndedEvent();

                SyncHasError = false;

                // The flag is cleared before the auto-sync wait, so CanSync is true again and a
                // manual Sync can cancel the wait.
                this.IsSyncRunning = false;

                if (this.AutoSyncEnabled)
                {
                    // CanCancel and CanAutoSync read this flag while the wait is pending.
                    this.IsAutoSyncTimerRunning = true;
                    try
                    {
                        await Task.Factory.StartNew(() =>
                        {
                            try
                            {
                                // Cancelling during the wait makes Wait throw, and that is caught
                                // and logged here. If the token is already cancelled when StartNew
                                // is called, the outer catch logs it instead.
                                Task.Delay(SyncTime, token).Wait();
                            }
                            catch
                            {
                                Logging.Instance.LogMessage("Cancelling auto-sync.");
                            }
                        }, token);
                    }
                    catch 
                    {
                        Logging.Instance.LogMessage("Cancelling auto-sync.");
                    }
                    this.IsAutoSyncTimerRunning = false;

                    // A cancelled wait starts nothing; otherwise subscribers to StartAutoSync are
                    // asked to begin the next run.
                    if (!token.IsCancellationRequested)
                    {
                        this.RaiseStartAutoSyncEvent();
                    }
                }
            }
            catch (Exception ex)
            {
                // Both flags are cleared so the commands can run again after a failure or
                // cancellation.
                this.IsAutoSyncTimerRunning = false;
                this.IsSyncRunning = false;
                // A cancelled run says so; any other failure is reported as a sync error.
                if (ex is OperationCanceledException)
                {
                    this.SyncLabelText = Resources.SyncLabelCancelled;
                }
                else
                {
                    Logging.Instance.LogMessage("Sync failed: " + ex.ToString());
                    this.RaiseSyncErrorEvent();
                }
                this.RaiseWorkEndedEvent();
            }
        }

        public bool CanAutoSync()
        {
            // Auto-sync also needs the battery charge to be strictly above the BatteryPercent
            // setting.
            return ((!this.IsSyncRunning) && this.AutoSyncEnabled && (AppData.Battery.RemainingChargePercent > Settings.Instance.BatteryPercent) && (!this.IsAutoSyncTimerRunning));
        }

        public bool IsAutoSyncTimerRunning { get; set; }

        internal bool CanCancel()
        {
            return (this.IsSyncRunning) || (this.IsAutoSyncTimerRunning);
        }

        internal void Cancel()
        {
            if ((this.IsSyncRunning) || (this.IsAutoSyncTimerRunning))
            {
                // The auto-sync flag is cleared only when a token existed to cancel; a running sync
                // clears its own flag when it ends, so no second run starts beside it.
                if (this.TokenSource != null)
                {
                    this.TokenSource.Cancel();
                    this.IsAutoSyncTimerRunning = false;
                }
                else
                {
                    // With no token source, nothing is cancelled and the flags stay as they are;
                    // only a log entry is written.
                    Logging.Instance.LogMessage("Cancelling AutoSync: TokenSource was null");
                }
            }
        }
    }
}
