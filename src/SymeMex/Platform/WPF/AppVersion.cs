using System.Reflection;
using System.Windows;

namespace SymeMex.Platform.WPF
{
    /// <summary>
    /// Gets the version of the application 
    /// </summary>
    public class AppVersion : IAppVersion
    {
        /// <summary>
        /// Gets the build number 
        /// </summary>
        /// <returns>the build number</returns>
        public int GetBuild()
        {
            return System.Diagnostics.FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileBuildPart;
        }
        /// <summary>
        /// Gets the version string.
        /// </summary>
        /// <returns>the version string.</returns>
        public string GetVersion()
        {
            return System.Diagnostics.FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
        }
    }
}
