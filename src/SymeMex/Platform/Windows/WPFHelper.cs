/*
 * Supplies the desktop implementations of the device, network and battery services that the shared
 * code calls through IDevice, INetwork and IBattery. Device reads machine facts from the
 * environment, registry and screen, and caches the screen width after the first call. Network
 * answers connectivity through wininet and looks up a local IPv4 address. Battery reports fixed
 * values.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Windows;
using SymeMex.Operations.Services;
using SymeMex.UI;

namespace SymeMex.Platform.Windows
{
    public class Device : IDevice
    {
        public DeviceType GetDeviceType()
        {
            return DeviceType.WPF;
        }

        public string GetDeviceName()
        {
            return System.Environment.MachineName;
        }

        /// <summary>
        /// Returns "Common Documents"\BrareTec\Data, or an empty string when the registry value is
        /// absent or blank. The folder is not created here.
        /// </summary>
        public string DataFolder()
        {
            // Stays empty if the registry gives nothing usable, so callers get an empty string
            // rather than a bare "BrareTec\Data" relative path.
            string sFilePath = string.Empty;

            // GetValue returns the supplied default "" when the key exists but the value does not,
            // and null when the key itself is missing; both cases end as an empty result.
            object commonDocuments = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders", "Common Documents", "");
            if (commonDocuments != null)
                sFilePath = commonDocuments.ToString();

            if (!string.IsNullOrWhiteSpace(sFilePath))
                sFilePath = System.IO.Path.Combine(sFilePath, "BrareTec", "Data");
            return sFilePath;
        }

        public string GetOSVersionName()
        {
            return System.Environment.OSVersion.VersionString;
        }

        public int GetOSVersionNumber()
        {
            OperatingSystem os = System.Environment.OSVersion;
            Version vs = os.Version;

            // Stays 0 for any platform or version not matched below.
            int iWinVer = 0;
            // Win32Windows maps minor 0, 10 and 90 to 95, 98 and 99; any other minor leaves 0.
            if (os.Platform == PlatformID.Win32Windows)
            {
                if (vs.Minor == 0)
                {
                    iWinVer = 95;
                }
                else if (vs.Minor == 10)
                {
                    iWinVer = 98;
                }
                else if (vs.Minor == 90)
                {
                    iWinVer = 99;
                }
            }
            // NT maps by major version: for example 5.0 gives 2000, 5.1 gives 5, 6.1 gives 7, and
            // 6.2 or any higher 6.x minor gives 8.
            if (os.Platform == PlatformID.Win32NT)
            {
                if (vs.Major == 3)
                {
                    iWinVer = 3;
                }
                else if (vs.Major == 4)
                {
                    iWinVer = 4;
                }
                else if (vs.Major == 5)
                {
                    if (vs.Minor == 0)
                    {
                        iWinVer = 2000;
                    }
                    else
                    {
                        iWinVer = 5;
                    }
                }
                else if (vs.Major == 6)
                {
                    if (vs.Minor == 0)
                    {
                        iWinVer = 6;
                    }
                    else if (vs.Minor == 1)
                    {
                        iWinVer = 7;
                    }
                    else if (vs.Minor == 2)
                    {
                        iWinVer = 8;
                    }
                    else
                    {
                        iWinVer = 8;
                    }
                }
                else if (vs.Major == 10)
                {
                    iWinVer = 10;
                }
            }

            return iWinVer;
        }

        /// <summary>
        /// Int32.MinValue marks "not yet measured"; once set, the width is never read again.
        /// </summary>
        protected int deviceWidth = Int32.MinValue;

        public int GetDeviceWidth()
        {
            if (deviceWidth == Int32.MinValue)
            {
                // The main window and its handle belong to the UI thread, so the measurement runs
                // through the dispatch adapter and writes the field from there.
                SolvaTix.DispatchAdapter.Invoke(() =>
                {
                    var helper = new System.Windows.Interop.WindowInteropHelper(Application.Current.MainWindow);
                    // Picks the monitor holding the main window; WorkingArea excludes the taskbar,
                    // so the width can be less than the full screen width.
                    var screen = System.Windows.Forms.Screen.FromHandle(helper.Handle);
                    deviceWidth = screen.WorkingArea.Width;
                });
            }
            return deviceWidth;
        }
    }

    public class Network : INetwork
    {
        #region network functions

        [DllImport("wininet.dll", EntryPoint = "InternetGetConnectedState")]
        private static extern bool InternetGetConnectedState(out int Description, int ReservedValue);

        #endregion

        #region INetwork implementation
        public bool CheckConnection()
        {
            string url = Operations.Services.BaseService.GetCurrentUserUrl();
            return CheckConnection(url);
        }

        public bool CheckConnection(string url)
        {
            int Desc;
            // Desc receives connection-type flags that are not used; the reserved argument must be
            // 0.
            return InternetGetConnectedState(out Desc, 0);
        }
        public string GetIPAddress()
        {
            string ip = "Not Connected";   
            try
            {
               // Takes the first IPv4 address of this host. If there is none, FirstOrDefault
               // yields null, not "Not Connected"; that text is kept only when the lookup throws.
               ip = Dns.GetHostEntry(Dns.GetHostName())
                .AddressList.Where(addr => addr.AddressFamily == AddressFamily.InterNetwork)
                .Select(addr => addr.ToString())
                .FirstOrDefault();
            }
            catch(Exception){}
            return ip;
        }

        #endregion
    }

    public class Battery : IBattery
    {
        #region IBattery implementation
        /// <summary>
        /// Returns the remaining percentage charge of the device battery.
        /// </summary>
        public int RemainingChargePercent 
        {
            get { return 100; }
        }

        /// <summary>
        /// Returns the current Status of the device battery.
        /// </summary>
        public BatteryStatus Status
        {
            get { return BatteryStatus.Full; }
        }

        /// <summary>
        /// Returns the Power Source of the device battery.
        /// </summary>
        public PowerSource PowerSource
        {
            get { return PowerSource.Other; }
        }

        /// <summary>
        /// Indicates whether device's battery is in PowerSaving mode or not.
        /// </summary>
        public bool IsPowerSaving
        {
            get { return false; }
        }

        #endregion
    }
}
