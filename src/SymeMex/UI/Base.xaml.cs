/*
 * Base is a UserControl from which screens derive. It sends every navigation request (push, pop,
 * pop-to-find, help, go-to-screen, keyboard and kiosk button) to the MainWindow it was built with.
 * It holds a one-second timer whose tick subclasses override, and on initialisation or pop-return
 * it applies the heading taken from Tag and the UseBack setting. Loading stays true until the
 * Loaded event fires, and that event is hooked only by the constructor that takes a MainWindow.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SymeMex.Models;
using System.Timers;
using SolvaTix;
using System.Windows.Threading;

namespace SymeMex.UI
{
    /// <summary>
    /// Interaction logic for Base.xaml
    /// </summary>
    public class Base : UserControl , IScreenNavigation
    {
        public SolvaTix.DispatchAdapter dispatcher
        { get; set; }

        /// <summary>
        /// Standard ViewModelLocator Property
        /// </summary>
        public ViewModelLocator Locator
        {
            // Looks the Locator up in the application resources on every access, and the cast
            // throws if that resource has another type.
            get { return (ViewModelLocator)Application.Current.Resources["Locator"]; }
        }
        /// <summary>
        /// Milliseconds, so tick runs roughly once per second while the timer is on.
        /// </summary>
        const int _timerInterval = 1000;

        /// <summary>
        /// A System.Timers.Timer raises Elapsed on a thread-pool thread, so tick overrides must
        /// marshal to the UI thread before touching controls.
        /// </summary>
        protected Timer timer = new Timer();

        public virtual void StartTimer()
        {
            Logging.Instance.LogMessage("Entering Base StartTimer");
            // Stops and discards any current timer first, so repeated StartTimer calls never leave
            // two timers firing tick.
            if (timer != null)
            {
                StopTimer();
            }
            timer = new Timer();
            // Removing before adding keeps tick attached exactly once to this timer.
            timer.Elapsed -= new ElapsedEventHandler(tick);
            timer.Elapsed += new ElapsedEventHandler(tick);
            timer.Interval = _timerInterval;
            timer.Enabled = true;
            timer.Start();
        }

        public virtual void StopTimer()
        {
            Logging.Instance.LogMessage("Entering StopTimer");
            if (timer != null)
            {
                timer.Stop();
                timer.Enabled = false;
                timer.Elapsed -= new ElapsedEventHandler(tick);
                // After this, StopTimer does nothing until StartTimer creates a new timer.
                timer = null;
            }
        }

        /// <summary>
        /// Empty hook that subclasses override to do their per-second work.
        /// </summary>
        protected virtual void tick(object source, ElapsedEventArgs e)
        {
        }

        /// <summary>
        /// Cleared by ControlLoaded, so subclasses can tell first-time setup apart from later
        /// events.
        /// </summary>
        protected bool Loading = true;

        /// <summary>
        /// The mainwindow.
        /// </summary>
        protected MainWindow mainwindow;
        private object[] data;
        private bool bUseBack = true;

        public Base(MainWindow mainwindow)
        {
            this.mainwindow = mainwindow;
            // Passing true makes ControlLoaded run even when another handler has already marked
            // Loaded as handled.
            AddHandler(LoadedEvent, new RoutedEventHandler(ControlLoaded), true);
        }

        /// <summary>
        /// This leaves mainwindow null and hooks no Loaded handler, so Loading stays true and every
        /// helper that calls mainwindow needs it set first.
        /// </summary>
        public Base()
        {
        }

        public object[] Data
        {
            get { return data; }
            set { data = value; }
        }


        protected virtual void ControlLoaded(object sender, RoutedEventArgs e)
        {
            Loading = false;
        }

        public void  UnloadScreen()
        {
 	        StopTimer();
        }

        public virtual void InitialiseControl()
        {
            // Only InitialiseControl guards against a missing main window; PoppedScreen and the
            // navigation helpers do not.
            if(mainwindow == null)
            {
                return;
            }
            if(Tag != null)
            {
                mainwindow.SetHeading(Tag.ToString());
            }
            mainwindow.UseBack(UseBack);
        }

        /// <summary>
        /// Reapplies the same heading and back-button state as InitialiseControl, because the main
        /// window's header may have been changed by the screen that was popped.
        /// </summary>
        public virtual void PoppedScreen(bool bClosing)
        {
            if (Tag != null)
            {
                mainwindow.SetHeading(Tag.ToString());
            }
            mainwindow.UseBack(UseBack);
        }

        public virtual void HiddenScreen()
        {
        }

        
        protected void SetUseBack(Boolean useBack)
        {
            this.UseBack = useBack;
        }
        public Boolean UseBack
        {
            get
            {
                return bUseBack;
            }
            set
            {
                bUseBack = value;
            }
        }

        /// <summary>
        /// Overrides can do their own work, such as saving, and then return the base result of
        /// true.
        /// </summary>
        public virtual bool Back_Click()
        {
            return true;
        }

        protected virtual void Back()
        {
            PopScreen();
        }

        protected void ShowKioskModeButton(Boolean bShow)
        {
            mainwindow.ShowKioskModeButton(bShow);
        }

        /// <summary>
        /// Set by KioskMode and cleared by NormalMode; subclasses read it to know which mode was
        /// last chosen.
        /// </summary>
        protected bool bKioskModeClicked = false;

        public virtual void KioskMode()
        {
            bKioskModeClicked = true;
        }

        public virtual void NormalMode()
        {
            bKioskModeClicked = false;
        }
        
        protected void PushScreen(string strName)
        {
            mainwindow.PushScreen(strName, null);
        }

        protected void PushScreen(string strName, object[] data)
        {
            mainwindow.PushScreen(strName, data);
        }

        protected void PopScreen()
        {
            mainwindow.PopScreen(null);
        }

        /// <summary>
        /// Adds ManagedPartials Screen to the Screencollection
        /// </summary>
        protected void AddManagePartialsScreen()
        {
            mainwindow.InsertPageBeforeCurrent("ManagePartials");
        }

        /// <summary>
        /// Removes ManagePartials from the Screencollection
        /// </summary>
        protected void RemoveManagePartialsScreen()
        {
            mainwindow.RemovePageBeforeCurrent("ManagePartials");
        }

        /// <summary>
        /// Special case for when we need to come back to another screen after 
        /// the current screen is popped.
        /// </summary>
        /// <param name="strName"></param>
        protected void PopFindScreen(string strName)
        {
            mainwindow.PopFindScreen(strName, null);
        }


        /// <summary>
        /// Special case for when we need to come back to another screen after 
        /// the current screen is popped.
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="data"></param>
        protected void PopFindScreen(string strName, object[] data)
        {
            mainwindow.PopFindScreen(strName, data);
        }

        /// <summary>
        /// Pop the current screen, passing data on
        /// </summary>
        /// <param name="data"></param>
        protected void PopScreen(object[] data)
        {
            mainwindow.PopScreen(data);
        }

        protected int GetBatterylevel()
        {
            // Returns a fixed 100 regardless of hardware.
            return 100;
        }

        protected void HideKeyboard()
        {
            mainwindow.HideKeyboard();
        }

        protected void ShowKeyboard()
        {
            mainwindow.ShowKeyboard();
        }

        public void GoToHelp(HelpPage pageToGoTo)
        {

            mainwindow.GoToHelp(pageToGoTo);

        }

        public void GoToScreen(Screen screenToGoTo)
        {
            mainwindow.GoToScreen(screenToGoTo);
        }

    }
}
