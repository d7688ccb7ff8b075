using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Diagnostics;
using SymeMex.Models;
using SymeMex.Platform.WPF;
using SymeMex.Platform;
using SymeMex.Platform.Windows;
using TinyIoC;



namespace SymeMex
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Win32 entry points used to bring an already running copy to the front before this
        /// process exits.
        /// </summary>
        private static class NativeMethods
        {
            [DllImport("user32.dll")]
            internal static extern bool SetForegroundWindow(IntPtr hWnd);

            [DllImport("user32.dll")]
            internal static extern bool ShowWindow(IntPtr hWnd, WindowShowStyle nCmdShow);
        }
        /// <summary>
        /// Values mirror the Win32 SW_* show commands; ShowMaximized and Maximize share 3, so they
        /// are the same value when compared or printed.
        /// </summary>
        internal enum WindowShowStyle : uint
        {
            /// <summary>Hides the window and activates another window.</summary>
            /// <remarks>See SW_HIDE</remarks>
            Hide = 0,
            /// <summary>Activates and displays a window. If the window is minimized 
            /// or maximized, the system restores it to its original size and 
            /// position. An application should specify this flag when displaying 
            /// the window for the first time.</summary>
            /// <remarks>See SW_SHOWNORMAL, SW_NORMAL</remarks>
            ShowNormal = 1,
            /// <summary>Activates the window and displays it as a minimized window.</summary>
            /// <remarks>See SW_SHOWMINIMIZED, SW_SHOWICONIC, SW_ICONIC</remarks>
            ShowMinimized = 2,
            /// <summary>Activates the window and displays it as a maximized window.</summary>        
            /// <remarks>See SW_SHOWMAXIMIZED, SW_MAXIMIZE</remarks>
            ShowMaximized = 3,
            /// <summary>Maximizes the specified window.</summary>
            /// <remarks>See SW_MAXIMIZE</remarks>
            Maximize = 3,
            /// <summary>Displays a window in its most recent size and position. 
            /// This value is similar to "ShowNormal", except the window is not 
            /// activated.</summary>
            /// <remarks>See SW_SHOWNOACTIVATE</remarks>
            ShowNormalNoActivate = 4,
            /// <summary>Activates the window and displays it in its current size 
            /// and position.</summary>
            /// <remarks>See SW_SHOW</remarks>
            Show = 5,
            /// <summary>Minimizes the specified window and activates the next 
            /// top-level window in the Z order.</summary>
            /// <remarks>See SW_MINIMIZE, SW_SHOWMINNOACTIVE, 
            /// SW_FORCEMINIMIZE</remarks>
            Minimize = 6,
            /// <summary>Displays the window as a minimized window. This value is 
            /// similar to "ShowMinimized", except the window is not activated.</summary>
            /// <remarks>See SW_SHOWMINNOACTIVE, SW_FORCEMINIMIZE, SW_MINIMIZE</remarks>
            ShowMinNoActivate = 7,
            /// <summary>Displays the window in its current size and position. This 
            /// value is similar to "Show", except the window is not activated.</summary>
            /// <remarks>See SW_SHOWNA, SW_SHOWNOACTIVATE</remarks>
            ShowNoActivate = 8,
            /// <summary>Activates and displays the window. If the window is 
            /// minimized or maximized, the system restores it to its original size 
            /// and position. An application should specify this flag when restoring 
            /// a minimized window.</summary>
            /// <remarks>See SW_RESTORE</remarks>
            Restore = 9,
            /// <summary>Sets the show state based on the SW_* value specified in the 
            /// STARTUPINFO structure passed to the CreateProcess function by the 
            /// program that started the application.</summary>
            /// <remarks>See SW_SHOWDEFAULT</remarks>
            ShowDefault = 10,
            /// <summary>Windows 2000/XP: Minimizes a window, even if the thread 
            /// that owns the window is hung. This flag should only be used when 
            /// minimizing windows from a different thread.<br /><br />Windows NT 4.0, 
            /// Windows Me/98/95: Reserved</summary>
            /// <remarks>See SW_FORCEMINIMIZE, SW_MINIMIZE, SW_SHOWMINIMIZED, 
            /// SW_SHOWMINNOACTIVE</remarks>
            ForceMinimized = 11
        }

        public App()
        {
        }
        
        /// <summary>
        /// Runs before any App instance or startup event, so a second copy is detected and exits
        /// before a window is ever created.
        /// </summary>
        static App()
        {
            try
            {
                // The semaphore is named after the assembly, so every copy of this program opens
                // the same system-wide object; createdNew is false when another copy already holds
                // it.
                singleInstanceWatcher = new Semaphore(0, 1, Assembly.GetExecutingAssembly().GetName().Name, out createdNew);

                if (!createdNew)
                {
                    Process thisProcess = Process.GetCurrentProcess();
                    var procName = thisProcess.ProcessName;

                    // Cuts the process name at its first dot so the lookup below uses only the
                    // part before it, e.g. "SymeMex.vshost" becomes "SymeMex".
                    if (procName.IndexOf('.') >0)
                    {
                        procName = procName.Substring(0, procName.IndexOf('.'));
                    }

                    Process[] allProcesses = Process.GetProcessesByName(procName);

                    foreach (Process process in allProcesses)
                    {
                        // The name lookup also returns this process, which must be skipped; only
                        // the first other match is brought forward.
                        if (process.Id != thisProcess.Id)
                        {
                            NativeMethods.SetForegroundWindow(process.MainWindowHandle);
                            // Restore is used so a minimised window comes back to its normal size,
                            // not just gains focus.
                            NativeMethods.ShowWindow(process.MainWindowHandle, WindowShowStyle.Restore);
                            break;
                        }
                    }
                    // Exit code -2 marks the second copy ending on purpose; nothing after this
                    // line runs in that process.
                    Environment.Exit(-2);
                }
            }
            catch (Exception ex)
            {
                // A failure here only shows a message; startup then carries on as if this were the
                // first copy.
                System.Windows.Forms.MessageBox.Show("Exception:" + ex.ToString());
            }
        }

        /// <summary>
        /// A single instance running watcher
        /// </summary>
        static readonly Semaphore singleInstanceWatcher;
        /// <summary>
        /// Holds the out value from the semaphore constructor, which is why it must be static and
        /// set in the static constructor.
        /// </summary>
        static readonly bool createdNew;

        /// <summary>
        /// Command line arguments copied at startup for code outside this class.
        /// </summary>
        public static string[] mArgs;

        protected ViewModelLocator Locator
        {
            // Reads the locator declared as a resource in App.xaml, so it is valid only once the
            // application resources are loaded.
            get { return ((ViewModelLocator)Application.Current.Resources["Locator"]); }
        }

        /// <summary>
        /// Adds another StartAutoSync handler each time it runs, on top of the one added in
        /// OnStartup, so one event can start more than one sync check.
        /// </summary>
        void OnDataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
           //autosync code here
            Locator.Sync.StartAutoSync += OnStartAutoSync;          
        }
       
        private void OnStartAutoSync(object sender, EventArgs e)
        {
            TryAutoSync();
        }

        private void TryAutoSync()
        {          
           // Sync runs only when the sync model allows it; otherwise the event is ignored.
           if (Locator.Sync.CanAutoSync())
            {
                Locator.Sync.SyncCommand.Execute(Locator.Sync);
            }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            mArgs = e.Args;
            // Subscribed before the services below are registered, so an auto-sync raised during
            // registration would run before those services exist.
            Locator.Sync.StartAutoSync += OnStartAutoSync;

            // Platform services go into the shared TinyIoC container, where code that needs them
            // resolves them.
            TinyIoCContainer.Current.Register<IAppVersion>(new AppVersion());
            TinyIoCContainer.Current.Register<INetwork>(new Platform.Windows.Network());
            TinyIoCContainer.Current.Register<IDevice>(new Device());
            TinyIoCContainer.Current.Register<IBattery>(new Battery());
            TinyIoCContainer.Current.Register<SolvaTix.IDispatchOnUIThread>(new DispatchOnUIThread());
        }

        protected override void OnExit(ExitEventArgs e)
        {
            base.OnExit(e);

        }
    }
}
