/*
 * A platform type enum plus device queries for name, data folder, OS version number and name, and
 * width.
 */
namespace SymeMex.Platform
{
    public enum DeviceType
    {
        Unknown = 0,

        iOS,

        Android,

        WPF,
    }

    interface IDevice
    {
        DeviceType GetDeviceType();

        string GetDeviceName();
        string DataFolder();
        int GetOSVersionNumber();
        string GetOSVersionName();
        int GetDeviceWidth();
    }
}
