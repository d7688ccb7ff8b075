/*
 * Hosts the application's screens as a stack of children in mainGrid and drives startup,
 * navigation and window chrome. The constructor sets up the borderless window, buttons and mouse
 * hook, then Init runs Run, which reads command-line switches into static fields and pushes the
 * first screen based on demo mode and the RememberMe setting. PushScreen builds a screen by
 * reflection from a class name in SymeMex.UI, hides the current top child and adds the new one.
 * PopScreen unloads the top child and reveals the one beneath, while iScreenCount tracks how many
 * screens have been pushed and not yet removed. Window state changes stop or restart the survey
 * timer and may push the login prompt after a long minimise, and kiosk mode hides the chrome
 * buttons.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using SymeMex;
using SymeMex.Models;
using SymeMex.UI;

namespace SymeMex
{
    public partial class MainWindow : Window, SolvaTix.IScreenNavigation
    {
        // Instance
        private MainWindow mainWindow = null;
        /// <summary>
        /// State saved by StoreScreenState and restored by CancelKioskMode; it is separate from
        /// lastWindowState, which Window_StateChanged overwrites on every change.
        /// </summary>
        WindowState laststate;

        /// <summary>
        /// Takes the last plain argument that no value-taking switch claimed; with username and
        /// password also set it starts the command-line sign-in.
        /// </summary>
        public static string Survey = "";
        public static bool FullScreen = false;
        public static bool bHideBackBar = false;
        public static bool bCloseAfter = false;
        public static string strTitle = "";
        public static bool bDisableEscape = false;
        /// <summary>
        /// Stays -1 unless an -o switch is followed by an argument that parses as an integer.
        /// </summary>
        public static int nTimeout = -1;
        public static string strLoginUsername = "";
        public static string strLoginPassword = "";
        public static string strSiteId = "";
        public static string strSeedingFile = "";


        /// <summary>
        /// Compared with Environment.TickCount on restore and divided by 1000 to give whole seconds
        /// spent minimised.
        /// </summary>
        private int minimisedTickCount = 0;          // Time in milliseconds when we last minimised
        private WindowState lastWindowState;

        /// <summary>
        /// Screen code always indexes mainGrid from its end, so this count only decides whether a
        /// screen exists and when popping closes the window instead.
        /// </summary>
        int iScreenCount = 0;


        public MainWindow()
        {
            try
            {
                // The hook is installed before the XAML loads and removed again in OnClosed.
                MouseHook.InitialiseHook();
                InitializeComponent();

                // With KioskMode false, WmGetMinMaxInfo limits the maximised window to the
                // monitor's working area; the hook attaches on SourceInitialized, once a window
                // handle exists.
                MinMaxHandler.KioskMode = false;
                SourceInitialized += new EventHandler(MinMaxHandler.win_SourceInitialized);
                buttonKiosk.SetImage("KioskMode.png");
                buttonScreenClose.SetImage("ScreenClose.png");
                buttonScreenMin.SetImage("ScreenMin.png");
                buttonScreenNormal.SetImage("ScreenMax.png");

                // Registering with handledEventsToo set to true makes these handlers run even when
                // the button controls mark the mouse event handled; Back reacts on mouse down, the
                // others on mouse up.
                this.backButton.AddHandler(UIElement.MouseDownEvent, new MouseButtonEventHandler(buttonBack_Click), true);
                this.buttonKiosk.AddHandler(UIElement.MouseUpEvent, new MouseButtonEventHandler(buttonKiosk_Click), true);
                this.buttonScreenClose.AddHandler(UIElement.MouseUpEvent, new MouseButtonEventHandler(buttonClose_Click), true);
                this.buttonScreenMin.AddHandler(UIElement.MouseUpEvent, new MouseButtonEventHandler(buttonMin_Click), true);
                this.buttonScreenNormal.AddHandler(UIElement.MouseUpEvent, new MouseButtonEventHandler(buttonNormal_Click), true);

                // Hidden until a screen calls ShowKioskModeButton(true).
                buttonKiosk.Visibility = Visibility.Collapsed;
                // Without a system title bar, closing, minimising and maximising go through the
                // custom buttons, and dragging goes through labelheading.
                WindowStyle = WindowStyle.None;

                System.Windows.Interop.WindowInteropHelper wndHelper = new System.Windows.Interop.WindowInteropHelper(this);
                System.Windows.Forms.Screen screen = System.Windows.Forms.Screen.FromHandle(wndHelper.Handle);

                // If the starting size does not fit the working area, buttonNormal_Click switches
                // the window from Normal to Maximized; for example, a 728-high working area is
                // smaller than 768, so the window starts maximised.
                this.Height = 768; // SET INITIAL WINDOW SIZE
                if (this.Width > screen.WorkingArea.Width || this.Height > screen.WorkingArea.Height)
                {
                    buttonNormal_Click(null, null); //Maxxed by default 
                }
                // Gives CancelKioskMode a state to return to even if no toggle has happened yet.
                StoreScreenState();
                Init(this);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Exception:" + ex.ToString());
            }
        }

        public int GetCurrentScreenWidth()
        {
            System.Windows.Interop.WindowInteropHelper wndHelper = new System.Windows.Interop.WindowInteropHelper(this);
            System.Windows.Forms.Screen screen = System.Windows.Forms.Screen.FromHandle(wndHelper.Handle);
            return screen.WorkingArea.Width;
        }

        protected override void OnClosed(EventArgs e)
        {
            MouseHook.RemoveHook();
        }

        public void Init(object window)
        {
            // Kept so OnCMDLogin can hand the window to SelectSurveyControl; passing anything
            // other than a MainWindow throws, and the constructor's catch reports it.
            mainWindow = (MainWindow)window;
            // Survey manager is ready before Run pushes any screen.
            SymeMex.SurveyManager.Instance.Initialise();

            // Run goes through the window's dispatcher, so its screen changes happen on the UI
            // thread.
            this.Dispatcher.Invoke(DispatcherPriority.Normal,
                new Action(
                    delegate()
                    {
                        Run();
                    }
                ));
        }

        public void Run()
        {
            try
            {
                SolvaTix.Logging.Instance.LogMessage("---------------------------");
                SolvaTix.Logging.Instance.LogMessage("MainWindow");
                SolvaTix.Logging.Instance.LogMessage("---------------------------");

                // CommandLineOptions returns true whenever it does not throw, so a first screen is
                // always chosen; any command-line sign-in it started finishes later in OnCMDLogin.
                if (CommandLineOptions())
                {
                    if (!string.IsNullOrEmpty(strTitle))
                    {
                        Title = strTitle;
                    }
                    // Demo mode goes to the survey list; otherwise RememberMe off goes to login,
                    // and RememberMe on goes to the survey list only if stored login details are
                    // retrieved.
                    if (Settings.Instance.DemoMode)
                    {
                        GoToScreen(Screen.SelectSurvey);
                    }
                    else if (!Settings.Instance.DemoMode && !Settings.Instance.RememberMe)
                    {
                        SolvaTix.Logging.Instance.LogMessage("App Startup: RememberMe  not enabled. Going to Login page.");
                        GoToScreen(Screen.Login);
                    }
                    else if (Settings.Instance.RememberMe)
                    {
                        if (!SolvaTix.Utils.Locator.Login.RetrieveLogin())
                        {
                            SolvaTix.Logging.Instance.LogMessage("App Startup: RememberMe  enabled but cannot retrieve login details. Going to Login page.");
                            GoToScreen(Screen.Login);
                        }
                        else
                        {
                            SolvaTix.Logging.Instance.LogMessage("App Startup: RememberMe  enabled and login retrieved from Settings. Going straight to Survey List.");
                            GoToScreen(Screen.SelectSurvey);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure here is only logged, so the window may stay without any screen.
                SolvaTix.Logging.Instance.LogMessage("Exception starting app: " + ex.ToString());
            }
        }


        private bool CommandLineOptions()
        {
            // In demo mode no arguments are read and no command-line sign-in happens.
            bool bReturn = true;
            if (!Settings.Instance.DemoMode)
            {
                string[] args = App.mArgs;
                if (args != null)
                {
                    char cLastchar = ' ';
                    for (int i = 0; i < args.Length; i++)
                    {
                        // The lower-case copy is used only to recognise switches; values are taken
                        // from args[i], so their case is kept.
                        string strLower = args[i].ToLower();
                        // A switch group starts with - or / and has at least one letter after it;
                        // each letter acts on its own, so "-kc" sets FullScreen, bHideBackBar and
                        // bCloseAfter.
                        if ((strLower.Length >= 2) && ((strLower[0] == '-') || (strLower[0] == '/'))) //switches
                        {
                            // Each new switch group drops any value letter still pending, so in
                            // "-t -k Name" the name becomes Survey, not the title.
                            cLastchar = ' ';
                            string strSwitches = strLower.Substring(1);
                            for (int j = 0; j < strSwitches.Length; j++)
                            {
                                char cChar = strSwitches[j];
                                switch (cChar)
                                {
                                    case 'k':
                                        {
                                            FullScreen = true;
                                            bHideBackBar = true;
                                            break;
                                        }
                                    case 'f':
                                        {
                                            FullScreen = true;
                                            break;
                                        }
                                    case 'b':
                                        {
                                            bHideBackBar = true;
                                            break;
                                        }
                                    case 'c':
                                        {
                                            bCloseAfter = true;
                                            break;
                                        }
                                    case 'e':
                                        {
                                            bDisableEscape = true;
                                            break;
                                        }
                                    case 'i':
                                        {
                                            // Letters i, o, r, s, t and u wait for the next plain
                                            // argument as their value; within one group the last
                                            // such letter wins, so "-tu Ann" sets the username
                                            // only.
                                            cLastchar = cChar;
                                            break;
                                        }
                                    case 'o':
                                        {
                                            cLastchar = cChar;
                                            break;
                                        }
                                    case 'r':
                                        {
                                            cLastchar = cChar;
                                            break;
                                        }
                                    case 's':
                                        {
                                            cLastchar = cChar;
                                            break;
                                        }
                                    case 't':
                                        {
                                            cLastchar = cChar;
                                            break;
                                        }
                                    case 'u':
                                        {
                                            cLastchar = cChar;
                                            break;
                                        }
                                    default:
                                        {
                                            break;
                                        }
                                }
                            }
                        }
                        else //other text
                        {
                            // The pending letter decides where this plain argument goes; with none
                            // pending (' ') it becomes Survey, replacing any earlier one.
                            switch (cLastchar)
                            {
                                case 't':
                                    {
                                        strTitle = args[i];
                                        break;
                                    }
                                case 'o':
                                    {
                                        int iTimeout;
                                        // A non-numeric value after -o is dropped and nTimeout
                                        // keeps its earlier value.
                                        if (Int32.TryParse(args[i], out iTimeout))
                                        {
                                            nTimeout = iTimeout;
                                        }
                                        break;
                                    }
                                case 's':
                                    {
                                        strSeedingFile = args[i];
                                        break;
                                    }
                                case 'u':
                                    {
                                        strLoginUsername = args[i];
                                        break;
                                    }
                                case 'r':
                                    {
                                        strLoginPassword = args[i];
                                        break;
                                    }
                                case 'i':
                                    {
                                        strSiteId = args[i];
                                        break;
                                    }
                                case ' ':
                                    {
                                        Survey = args[i];
                                        break;
                                    }
                                case 'p': //un-used case
                                    {
                                        break;
                                    }
                                case 'q': //un-used case
                                    {
                                        break;
                                    }
                            }
                            // Each value uses up its switch, so "-t A B" sets the title to A and
                            // Survey to B.
                            cLastchar = ' ';
                        }
                    }
                }


                // The handler is subscribed before Login() starts, so the completion reaches
                // OnCMDLogin and opens Survey.
                if ((!string.IsNullOrEmpty(Survey)) && (!string.IsNullOrEmpty(strLoginUsername)) && (!string.IsNullOrEmpty(strLoginPassword)))
                {//if autologin and survey
                    SolvaTix.Utils.Locator.Login.WorkEnded += new EventHandler(OnCMDLogin);
                    SolvaTix.Utils.Locator.Login.Username = strLoginUsername;
                    SolvaTix.Utils.Locator.Login.Password = strLoginPassword;
                    SolvaTix.Utils.Locator.Login.Login();
                    bReturn = true;
                }
                else
                {
                    // Any one of the three values without the other two only shows a warning; no
                    // sign-in is attempted.
                    if ((!string.IsNullOrEmpty(Survey)) || (!string.IsNullOrEmpty(strLoginUsername)) || (!string.IsNullOrEmpty(strLoginPassword)))
                    {//incomplete data
                        System.Windows.Forms.MessageBox.Show(SymeMex.Localisation.Resources.MainMissingInfoMessage);
                    }
                }
            }

            return bReturn;
        }


        // Command line parameters are available now, so see if work is to be done
        private void OnCMDLogin(object sender, object e)
        {
            // Only the command-line sign-in opens its survey; later sign-ins leave it alone.
            SolvaTix.Utils.Locator.Login.WorkEnded -= new EventHandler(OnCMDLogin);
            // On success the survey named on the command line is opened through a new
            // SelectSurveyControl bound to this window; otherwise a failure message is shown.
            if (SolvaTix.Utils.Locator.Login.LoginOK)
            {
                SelectSurveyControl ctlSelectSurvey = new SelectSurveyControl(mainWindow);
                ctlSelectSurvey.OpenSurvey(Survey, "", false);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(SymeMex.Localisation.Resources.MainLoginFailedMessage);
            }
        }


        public void UseBack(bool bShow)
        {
            if (bShow)
            {
                backButton.Visibility = Visibility.Visible;
            }
            else
            {
                backButton.Visibility = Visibility.Collapsed;
            }
        }

        // SCREEN NAVIGATION-SPECIFIC FUNCTIONS ========================================
        public void SetHeading(String strheading)
        {
            labelheading.Content = strheading;
        }

        public void ScreenToMaximised(bool storeState = false)
        {
            // The button image shows the next action: ScreenNormal.png while maximised,
            // ScreenMax.png while normal, the same pairing as buttonNormal_Click and
            // CancelKioskMode.
            buttonScreenNormal.SetImage("ScreenNormal.png");
            this.WindowState = WindowState.Maximized;
            // Without storeState, laststate keeps its earlier value, and CancelKioskMode restores
            // that.
            if (storeState)
            {
                StoreScreenState();
            }
        }

        public void ScreenToNormal(bool storeState = false)
        {
            buttonScreenNormal.SetImage("ScreenMax.png");
            this.WindowState = WindowState.Normal;
            if (storeState)
            {
                StoreScreenState();
            }
        }

        public void ScreenToNormal()
        {
            // A call with no argument binds to this overload, not the optional-parameter one, and
            // gives the same result.
            ScreenToNormal(false);
        }

        // WINDOW EVENT HANDLERS ===========================================
        private void buttonMin_Click(object sender, MouseButtonEventArgs e)
        {
            // Window_StateChanged sees this change and stops the survey timer.
            this.WindowState = WindowState.Minimized;
        }

        private void buttonNormal_Click(object sender, MouseButtonEventArgs e)
        {
            // Any state other than Normal, including Minimized, goes back to Normal; the
            // constructor calls this with null arguments and a heading double-click calls it too.
            if (WindowState == WindowState.Normal)
            {
                this.WindowState = WindowState.Maximized;
                buttonScreenNormal.SetImage("ScreenNormal.png");
            }
            else
            {
                this.WindowState = WindowState.Normal;
                buttonScreenNormal.SetImage("ScreenMax.png");
            }
            // Every toggle updates laststate, so kiosk cancel returns to the last size the user
            // picked.
            StoreScreenState();
        }

        public void StoreScreenState()
        {
            laststate = this.WindowState;
        }

        /// <summary>
        /// Only the chrome buttons are hidden and the window state is left alone; the heading image
        /// height is returned to the calling screen.
        /// </summary>
        public double KioskMode()
        {
            backButton.Visibility = Visibility.Collapsed;
            buttonKiosk.Visibility = Visibility.Collapsed;
            buttonScreenClose.Visibility = Visibility.Collapsed;
            buttonScreenMin.Visibility = Visibility.Collapsed;
            buttonScreenNormal.Visibility = Visibility.Collapsed;
            return imageHeading.Height;
        }

        public double CancelKioskMode()
        {
            // Restores the state saved by StoreScreenState and shows all five chrome buttons
            // again.
            WindowState = laststate;
            if (WindowState == WindowState.Normal)
            {
                buttonScreenNormal.SetImage("ScreenMax.png");
            }
            else
            {
                buttonScreenNormal.SetImage("ScreenNormal.png");
            }
            backButton.Visibility = Visibility.Visible;
            buttonKiosk.Visibility = Visibility.Visible;
            buttonScreenClose.Visibility = Visibility.Visible;
            buttonScreenMin.Visibility = Visibility.Visible;
            buttonScreenNormal.Visibility = Visibility.Visible;
            return imageHeading.Height;
        }

        /// <summary>
        /// Maps each Screen value to a class name in SymeMex.UI. Values not listed do nothing.
        /// </summary>
        public void GoToScreen(Screen screenToGoTo)
        {
            // Each case pushes without data, so PushScreen's duplicate check makes a request for
            // the screen already on top do nothing.
            switch (screenToGoTo)
            {
                case Screen.Login:
                    {
                        PushScreen("LoginUI", null);
                        break;
                    }
                case Screen.LoginAppear:
                    {
                        PushScreen("LoginAppearControl", null);
                        break;
                    }
                case Screen.About:
                    {
                        PushScreen("AboutControl", null);
                        break;
                    }
                case Screen.Help:
                    {
                        PushScreen("HelpControl", null);
                        break;
                    }
                case Screen.Settings:
                    {
                        PushScreen("SettingsUI", null);
                        break;
                    }
                case Screen.SelectSurvey:
                    {
                        PushScreen("SelectSurveyControl", null);
                        break;
                    }
                case Screen.SetURL:
                    {
                        PushScreen("SetURLUI", null);
                        break;
                    }
                case Screen.Statistics:
                    {
                        PushScreen("StatsUI", null);
                        break;
                    }
                case Screen.Survey:
                    {
                        PushScreen("SurveyUI", null);
                        break;
                    }
                case Screen.SiteId:
                    {
                        PushScreen("SiteIdControl", null);
                        break;
                    }
                case Screen.Signature:
                    {
                        PushScreen("SignatureControl", null);
                        break;
                    }
                case Screen.ManagePartials:
                    {
                        PushScreen("ManagePartials", null);
                        break;
                    }

                default:
                    break;
            }
        }

        public void GoToHelp(SolvaTix.HelpPage pageToGoTo)
        {
            // The page enum becomes its string value and the only Data item of a new HelpControl;
            // if HelpControl is already on top, PushScreen returns first and the page does not
            // change.
            PushScreen("HelpControl", new object[] { SolvaTix.EnumHandler.GetStringValue(pageToGoTo) });
        }
       

        private void buttonKiosk_Click(object sender, RoutedEventArgs e)
        {
            // The top child decides how to enter kiosk mode; a child that is not a Base ignores
            // the click.
            int iIndex = mainGrid.Children.Count - 1;
            if (mainGrid.Children[iIndex] is Base)
            {
                ((Base)mainGrid.Children[iIndex]).KioskMode();
            }
        }

        // Kiosk Mode should only be available in the survey screen
        public void ShowKioskModeButton(bool bShow)
        {
            if (bShow)
            {
                buttonKiosk.Visibility = Visibility.Visible;
            }
            else
            {
                buttonKiosk.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Checked on restore so that the login prompt is not pushed again while it is already
        /// showing; the code that sets it is elsewhere.
        /// </summary>
        public static bool ShowingLoginPage { get; set; }

        private void Window_StateChanged(object sender, EventArgs e)
        {
            // Minimising records the tick count and stops the survey timer.
            if (this.WindowState == WindowState.Minimized)
            {
                SolvaTix.Logging.Instance.LogMessage("SymeMex Anywhere being minimised");

                // Record the time that we entered the minimised state
                minimisedTickCount = Environment.TickCount;

                SolvaTix.Utils.Locator.Survey.TryStopTimer();
            }
            else if (lastWindowState == WindowState.Minimized)
            {
                SolvaTix.Logging.Instance.LogMessage("SymeMex Anywhere being un-minimised");

                // Elapsed time uses integer division; for example, minimised at tick 1,000,000 and
                // restored at 1,125,500 logs 125 seconds.
                SolvaTix.Logging.Instance.LogMessage("****************LOG-IN****************************" + "\n" +
                      "   logged in:" + CyveNex.UsersData.Instance.IsLoggedIn().ToString() +
                      "   demo version:" + Settings.Instance.DemoMode.ToString() +
                      "   Elapsed:" + ((System.Environment.TickCount - minimisedTickCount) / 1000).ToString() + " of " + SolvaTix.Constants._TIME_LOGIN.ToString() +
                      "   Disable App Timeout value: " + (!Settings.Instance.EnableAppTimeout).ToString() +
                      "   Showing Login TimeOut page: " + ShowingLoginPage.ToString()
                      );

                // Ask here if we have just been unminimized and will have been minimized more than 1 minute (60 seconds)
                if ((CyveNex.UsersData.Instance.IsLoggedIn()) &&
                     (!Settings.Instance.DemoMode) &&
                     (!Settings.Instance.RememberMe) &&
                     ((System.Environment.TickCount - minimisedTickCount) / 1000 >= SolvaTix.Constants._TIME_LOGIN) &&
                     (Settings.Instance.EnableAppTimeout) &&
                     (!ShowingLoginPage))
                {
                    // The login prompt appears only if all six conditions hold; in this branch the
                    // survey timer is not restarted here.
                    GoToScreen(Screen.LoginAppear);
                }
                else
                {
                    // Any other restore resumes the survey timer that minimising stopped.
                    SolvaTix.Utils.Locator.Survey.TryStartTimer();
                }
            }
            // Updated after the checks so the next change compares against this one.
            lastWindowState = this.WindowState;
        }

        private void buttonClose_Click(object sender, MouseButtonEventArgs e)
        {
            string strMessage = SymeMex.Localisation.Resources.MainCloseAppMessage;
            // Closing while a survey screen is on top adds a survey warning to the question.
            if (mainGrid.Children[mainGrid.Children.Count - 1] is SurveyUI)
            {
                strMessage += SymeMex.Localisation.Resources.MainCloseSurveyMessage;
            }
            // Any answer other than Cancel closes the window, shuts the application down and ends
            // the process with exit code 0.
            if (SymeMex.UI.MessageBox.ShowMessageYesNo(strMessage) != MessageBoxResult.Cancel)
            {
                this.Close();
                Application.Current.Shutdown();
                System.Environment.Exit(0);
            }
        }

        private void labelheading_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws when the left button is no longer pressed, so the exception is
                // swallowed and the drag is simply skipped.
                DragMove();
            }
            catch (Exception)
            {
            }
        }

        private void labelheading_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicking the heading toggles between maximised and normal and stores the
            // state.
            buttonNormal_Click(sender, e);
        }

        public void HideKeyboard()
        {
        }

        public void ShowKeyboard()
        {
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The mobile web server stops first, then screens are unloaded and removed from the
            // top down, one per counted screen, so each is unloaded before the one beneath it.
            WebServer.MobileServer.Instance.Stop();
            while (iScreenCount >= 1)
            {
                int iIndex = mainGrid.Children.Count - 1;
                System.Console.WriteLine(mainGrid.Children[iIndex].ToString());
                if (mainGrid.Children[iIndex] is Base)
                {
                    ((Base)mainGrid.Children[iIndex]).UnloadScreen();
                }
                mainGrid.Children.RemoveAt(iIndex);
                iScreenCount--;
            }
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

        //*************************************
        //* SCREEN MANAGEMENT REPLACEMENT CODE
        //*************************************

        private void buttonBack_Click(object sender, RoutedEventArgs e)
        {
            // The top screen's Back_Click decides: true pops it with no new data, and false keeps
            // it.
            int iIndex = mainGrid.Children.Count - 1;
            if (mainGrid.Children[iIndex] is Base)
            {
                if (((Base)mainGrid.Children[iIndex]).Back_Click())
                {
                    PopScreen(null);
                }
            }
        }

        public void PopScreen(object[] data)
        {
            // Public pops pass false for bClosingScreen, so the revealed screen's PoppedScreen
            // gets false.
            PopScreen(false, data);
        }

        /// <summary>
        /// Acts on the child just below the top: it is unloaded and removed when its type is
        /// SymeMex.UI.strname, otherwise nothing changes.
        /// </summary>
        public void RemovePageBeforeCurrent(string strname)
        {
            System.Type type = System.Type.GetType("SymeMex.UI." + strname);
            if (type != null)
            {
                // Needs at least two children in mainGrid; the removed child is cast to Base
                // before UnloadScreen.
                if (mainGrid.Children[mainGrid.Children.Count - 2].GetType() == type)
                {
                    ((Base)mainGrid.Children[mainGrid.Children.Count - 2]).UnloadScreen();
                    mainGrid.Children.RemoveAt(mainGrid.Children.Count - 2);
                    iScreenCount--;
                }
            }

        }

        /// <summary>
        /// Builds the named screen and slides it just beneath the current top, so popping the
        /// current screen reveals it; nothing happens if that slot already holds the same type.
        /// </summary>
        public void InsertPageBeforeCurrent(string strname)
        {
            SolvaTix.Logging.Instance.LogMessage("---------------------------");
            SolvaTix.Logging.Instance.LogMessage(strname);
            SolvaTix.Logging.Instance.LogMessage("---------------------------");

            System.Type type = System.Type.GetType("SymeMex.UI." + strname);
            if (type != null)
            {
                if (mainGrid.Children[mainGrid.Children.Count - 2].GetType() == type)
                {
                    return;
                }
                else
                {
                    // The class needs a constructor taking this window; a type that is not a Base
                    // becomes null and shows the missing-screen message.
                    Base objScreen = Activator.CreateInstance(type, new object[] { this }) as Base;
                    if (objScreen == null)
                    {
                        System.Windows.Forms.MessageBox.Show(SymeMex.Localisation.Resources.MainScreenNotExistMessage + strname);
                    }
                    else
                    {
                        // Unlike PushScreen, the new screen gets no data, is not collapsed and
                        // gets no HiddenScreen call, and no try/catch surrounds these steps.
                        objScreen.Data = null;
                        SolvaTix.Logging.Instance.LogMessage("CLASS:" + strname);
                        // Same 32-unit top offset as PushScreen.
                        objScreen.Margin = new Thickness(0, 32, 0, 0);

                        objScreen.InitialiseControl();
                        mainGrid.Children.Insert(mainGrid.Children.Count - 1, objScreen);
                        iScreenCount++;
                    }
                }
            }
        }

        private bool PopScreen(bool bClosingScreen, object[] data)
        {
            try
            {
                // The last screen is never popped; the window closes instead, and false is
                // returned.
                if (iScreenCount <= 1)
                {
                    Close();
                    return false;
                }

                //****** CURRENT SCREEN REMOVAL POINT ********
                int iIndex = mainGrid.Children.Count - 1;
                if (mainGrid.Children[iIndex] is Base)
                {
                    ((Base)mainGrid.Children[iIndex]).UnloadScreen();
                }
                mainGrid.Children.RemoveAt(iIndex);
                // After the removal, the child just below becomes the top, and the count drops to
                // match.
                iIndex--;
                iScreenCount--;

                if (mainGrid.Children[iIndex] is Base)
                {
                    Base screen = ((Base)mainGrid.Children[iIndex]);
                    screen.Visibility = Visibility.Visible;
                    // Null data leaves the revealed screen's existing Data in place.
                    if (data != null)
                    {
                        screen.Data = data;
                    }
                    
                    // bClosingScreen is true only when PopFindScreen passes through screens on the
                    // way to another one.
                    screen.PoppedScreen(bClosingScreen);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Exception:" + ex.ToString());
            }
            // True is also returned after a caught exception, so callers cannot tell that the pop
            // failed.
            return true;
        }

        public void PushScreen(string strname, object[] data)
        {
            try
            {
                SolvaTix.Logging.Instance.LogMessage("---------------------------");
                SolvaTix.Logging.Instance.LogMessage(strname);
                SolvaTix.Logging.Instance.LogMessage("---------------------------");

                // Without an assembly name, Type.GetType only searches the calling assembly and
                // mscorlib, so screens must be SymeMex.UI classes in this assembly.
                System.Type type = System.Type.GetType("SymeMex.UI." + strname);
                if (type == null)
                {
                    System.Windows.Forms.MessageBox.Show(SymeMex.Localisation.Resources.MainScreenNotExistMessage + strname);
                    return;
                }

                // Requesting the screen already on top returns early, and the new data is not
                // applied to it.
                if ( (iScreenCount > 0) && (mainGrid.Children[mainGrid.Children.Count - 1].GetType() == type) )
                {
                    return; // WE ARE ALREADY ON THIS SCREEN, LAST THING WE NEED IS TWO COPIES
                }

                if (iScreenCount > 0)
                {
                    // The current top is collapsed and told HiddenScreen before the new screen is
                    // built; with a count above zero the top child is assumed to be a Base.
                    mainGrid.Children[mainGrid.Children.Count - 1].Visibility = Visibility.Collapsed;
                    //screen after the current one is about to appear, add it to the list
                    ((Base)mainGrid.Children[mainGrid.Children.Count - 1]).HiddenScreen();
                }

                // Activator needs a public constructor that accepts this window; a missing one
                // throws and the catch below reports it.
                Base objScreen = Activator.CreateInstance(type, new object[] { this }) as Base;
                if (objScreen == null)
                {
                    System.Windows.Forms.MessageBox.Show(SymeMex.Localisation.Resources.MainScreenNotExistMessage + strname);
                }
                else
                {
                    // Data is set before InitialiseControl, so initialisation can read it; the
                    // screen is added on top only after that.
                    objScreen.Data = data;
                    SolvaTix.Logging.Instance.LogMessage("CLASS:" + strname);
                    HideKeyboard();
                    objScreen.Margin = new Thickness(0, 32, 0, 0);

                    objScreen.InitialiseControl();
                    mainGrid.Children.Add(objScreen);
                    iScreenCount++;
                } 
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Exception:" + ex.ToString());
            }
        }


        public void PopFindScreen(string strname, object[] data)
        {
            // The extra count keeps PopScreen from closing the window while the loop pops; for
            // example, with A, B, C and strname "A", the count goes to 4, C is popped because B
            // sits below it, then B is popped because A matches, and the count ends at 1 with A on
            // top.
            iScreenCount = iScreenCount + 1; // we should not have 2 views of the same screen
            while (iScreenCount > 1)
            {
                int iIndex = mainGrid.Children.Count - 1;
                System.Console.WriteLine(mainGrid.Children[iIndex].ToString());
                if (iScreenCount > 2)
                {
                    System.Console.WriteLine(mainGrid.Children[iIndex - 2].ToString());

                    string strScreenPreviouslyOpenedUI = mainGrid.Children[mainGrid.Children.Count - 2].ToString();
                    string[] strBits = strScreenPreviouslyOpenedUI.Split('.');
                    // The match uses the text after the last dot of the child below the top's
                    // ToString, and only while at least two screens remain.
                    if (strBits[strBits.Length - 1] == strname)
                    {
                        // A found screen is revealed with its own Data; the data argument is only
                        // used when a new screen is pushed.
                        PopScreen(false, null);
                        iScreenCount = iScreenCount - 1;
                        return;
                    }
                }
                // Screens passed over are popped with bClosingScreen true.
                PopScreen(true, null);
            }
            iScreenCount = iScreenCount - 1;
            // With no match, every screen has been popped, and strname is pushed as the only
            // screen, with data.
            PushScreen(strname, data); // add the new screen
        }
    }

    /// <summary>
    /// Two 32-bit ints in declaration order, the layout of a Win32 POINT, which the x and y writes
    /// in MinMaxHandler rely on.
    /// </summary>
    public struct POINT
    {
        public int x;
        public int y;

        public POINT(int x, int y)
        {
            this.x = x; this.y = y;
        }
    }
}
