/*
 * Setup operations for surveys: logging device information and copying install or upgrade files.
 */
namespace SymeMex
{
    public interface ISurveyManager
    {
        void LogDeviceInfo();
        bool CopyInstallFiles();
        bool CopyUpgradeFiles();
    }
}
