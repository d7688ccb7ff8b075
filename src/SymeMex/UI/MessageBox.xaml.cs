/*
 * Modal message dialog with five variants: Error and Info show a single OK button, while OKCancel,
 * YesNo and Timeout show a positive and a negative button. The static Show methods build the box,
 * show it with ShowDialog, and then run the optional ok or cancel callback on the caller's thread
 * according to the result. The single and positive buttons give OK and the negative button gives
 * Cancel, so Yes maps to OK and No maps to Cancel. The Timeout variant counts down once a second
 * and closes itself with OK when the count runs out.
 */
using SymeMex.Localisation;
using System;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace SymeMex.UI
{
    public partial class MessageBox : Window
    {
        private enum MessageType
        {
            Error,
            Info,
            OKCancel,
            Timeout,
            YesNo
        }

        /// <summary>
        /// Starts as OK, so a box closed without a button press still reports OK and runs the ok
        /// callback.
        /// </summary>
        private MessageBoxResult Result = MessageBoxResult.OK;
        private readonly MessageType type;
        private string strtimeoutmessage;
        private int iTimeLeft;
        protected System.Timers.Timer timer;

        public MessageBox()
        {
        }

        private MessageBox(MessageType type)
        {
            InitializeComponent();

            if (type == MessageType.Error || type == MessageType.Info)
            {
                buttonPositive.Visibility = Visibility.Hidden;
                buttonNegative.Visibility = Visibility.Hidden;
                buttonSingle.Visibility = Visibility.Visible;

                buttonSingle.Content = SymeMex.Localisation.Resources.ButtonTextOk;
            }
            else
            {
                buttonPositive.Visibility = Visibility.Visible;
                buttonNegative.Visibility = Visibility.Visible;
                buttonSingle.Visibility = Visibility.Hidden;

                if (type == MessageType.Timeout)
                {
                    #region timer
                    buttonPositive.Content = SymeMex.Localisation.Resources.ButtonTextOk;
                    buttonNegative.Content = SymeMex.Localisation.Resources.ButtonTextCancel;

                    this.strtimeoutmessage = Settings.Instance.TimeoutMessage;
                    this.iTimeLeft = Settings.Instance.TimeoutMessageTime;
                    // A setting of zero falls back to ten seconds; a negative setting is kept as
                    // it is, so the first tick closes the box.
                    if ( this.iTimeLeft == 0 )
                        this.iTimeLeft = 10;

                    // The first ReloadMessage shows the full count and takes one off it. With a
                    // count of 10, the box shows 10 at once, then 9 down to 1 on the next nine
                    // ticks, and the tenth tick, about ten seconds after opening, closes it.
                    this.Dispatcher.Invoke(ReloadMessage);

                    timer = new Timer();
                    // System.Timers.Timer raises Elapsed on a thread-pool thread, which is why
                    // Tick reaches the window only through Dispatcher.Invoke.
                    timer.Elapsed += Tick;
                    timer.Interval = 1000;	// In milliseconds
                    timer.Enabled = true;
                    #endregion
                }
                else if (type == MessageType.OKCancel)
                {
                    buttonPositive.Content = SymeMex.Localisation.Resources.ButtonTextOk;
                    buttonNegative.Content = SymeMex.Localisation.Resources.ButtonTextCancel;
                }
                else if (type == MessageType.YesNo)
                {
                    buttonPositive.Content = SymeMex.Localisation.Resources.ButtonTextYes;
                    buttonNegative.Content = SymeMex.Localisation.Resources.ButtonTextNo;
                }
            }

            this.type = type;
            ShowInTaskbar = false;			// The box will not appear in the task bar
        }

        protected override void OnClosed( EventArgs e )
        {
            if ( this.timer != null )
            {
                // Stops further ticks from firing once the window has closed.
                timer.Enabled = false;
                timer = null;
            }
            base.OnClosed( e );
        }

        protected virtual void Tick( object source, ElapsedEventArgs e )
        {
            // The check comes before ReloadMessage, so the count is tested after the last
            // decrement: 0 here means the value 1 is already on screen.
            if ( this.iTimeLeft <= 0 )
            {
                // Stop timer & close dialog with OK result
                Dispatcher.Invoke( DispatcherPriority.Normal, new Action( () => {
                    Result = MessageBoxResult.OK;
                    Close();
                } ) );
                return;
            }

            // Decrement count & update message
            Dispatcher.Invoke( DispatcherPriority.Normal, new Action( () => {
                ReloadMessage();
            } ) );
        }

        private void ReloadMessage()
        {
            string message = this.strtimeoutmessage;
            if (string.IsNullOrEmpty(message))
                message = SymeMex.Localisation.Resources.SettingsDefaultTimeoutMessage;

            string secs = string.Format("{0:0}", this.iTimeLeft);
            // {x} in the configured or default message marks where the remaining seconds are
            // shown.
            message = message.Replace("{x}", secs);

            this.iTimeLeft--;
            this.Message = message;
            Console.WriteLine("ReloadMessage:" + message);
    }

    /// <summary>
    /// The ok callback runs for Yes and the cancel callback runs for No.
    /// </summary>
    public static MessageBoxResult ShowMessageWithYesNo(string strMessage, System.Action okfunction, System.Action cancelfunction)
        {
            return ShowMessage(MessageType.YesNo, strMessage, okfunction, cancelfunction);
        }

        public static MessageBoxResult ShowMessageYesNo(string strMessage)
        {
            return ShowMessage(MessageType.YesNo, strMessage, null, null);
        }

        public static MessageBoxResult ShowMessageWithCancel(string strMessage)
        {
            return ShowMessage(MessageType.OKCancel, strMessage, null, null);
        }

        /// <summary>
        /// Displays a message box with a Ok button.
        /// </summary>
        /// <param name="strMessage">The text to be displayed by the message box.</param>
        /// <returns>The result of the user's interaction with the message box.</returns>
        public static MessageBoxResult ShowMessage(string strMessage)
        {
            return ShowMessage(MessageType.Info, strMessage, null, null);
        }

        public static MessageBoxResult ShowMessage(string strMessage, System.Action okfunction)
        {
            return ShowMessage(MessageType.Info, strMessage, okfunction, null);
        }

        private static MessageBoxResult ShowMessage(MessageType type, string strMessage, System.Action okfunction, System.Action cancelfunction)
        {
            MessageBox box = new MessageBox(type)
            {
                Owner = Application.Current.MainWindow,
                HeaderTitle = "SymeMex Anywhere"
            };

            // A null or whitespace message leaves the text block as it is; ShowTimeoutMessage
            // passes an empty string so that the countdown text written by the constructor is
            // kept.
            if (!string.IsNullOrWhiteSpace(strMessage))
            {
                box.Message = strMessage;
            }
            box.ShowDialog();

            // ShowDialog blocks until the box closes, so the callbacks run after it is gone, and
            // at most one of them runs.
            MessageBoxResult result = box.Result;
            if (result == MessageBoxResult.OK && okfunction != null)
                okfunction();
            if (result == MessageBoxResult.Cancel && cancelfunction != null)
                cancelfunction();

            return result;
        }

        public static MessageBoxResult ShowErrorMessage(string strMessage, System.Action okfunction)
        {
            return ShowMessage(MessageType.Error, strMessage, okfunction, null);
        }

        public static MessageBoxResult ShowErrorMessage(string strMessage)
        {
            return ShowMessage(MessageType.Error, strMessage, null, null);
        }

        public static MessageBoxResult ShowTimeoutMessage(System.Action okfunction, System.Action cancelfunction)
        {
            // No text is passed because the message comes from the timeout settings and is filled
            // in by ReloadMessage.
            return ShowMessage(MessageType.Timeout, string.Empty, okfunction, cancelfunction);
        }

        private string HeaderTitle
        {
            get { return labelTitle.Content.ToString(); }
            set { labelTitle.Content = value; }
        }

        private string Message
        {
            get { return textBlockMessage.Text; }
            set { textBlockMessage.Text = value; }
        }

        private void ButtonSingle_Click(object sender, RoutedEventArgs e)
        {
            Result = MessageBoxResult.OK;
            Close();
        }

        private void ButtonPositive_Click(object sender, RoutedEventArgs e)
        {
            Result = MessageBoxResult.OK;
            Close();
        }

        private void ButtonNegative_Click(object sender, RoutedEventArgs e)
        {
            Result = MessageBoxResult.Cancel;
            Close();
        }
    }
}
