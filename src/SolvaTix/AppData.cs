using SymeMex.Platform;
using TinyIoC;

namespace SolvaTix
{
    /// <summary>
    /// Reads the platform services that App.OnStartup registers in TinyIoC.
    /// </summary>
    public static class AppData
    {
        /// <summary>
        /// Each property resolves its service on every read, so nothing is cached here and a later
        /// registration takes effect.
        /// </summary>
        public static string Version
        {
            get { return TinyIoCContainer.Current.Resolve<IAppVersion>().GetVersion(); }
        }

        public static string DataFolder
        {
            get { return TinyIoCContainer.Current.Resolve<IDevice>().DataFolder(); }
        }

        public static DeviceType Platform
        {
            get { return TinyIoCContainer.Current.Resolve<IDevice>().GetDeviceType(); }
        }

        public static IBattery Battery
        {
            get { return TinyIoCContainer.Current.Resolve<IBattery>(); }
        }
    }
}
