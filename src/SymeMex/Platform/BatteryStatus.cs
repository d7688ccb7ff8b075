/*
 * Battery states and power sources reported by IBattery, each numbered from zero.
 */
namespace SymeMex.Platform
{
    public enum BatteryStatus
    {
        Charging = 0,

        Discharging,

        Full,

        NotCharging,

        Unknown,
    }

    public enum PowerSource
    {
        Battery = 0,

        Ac,

        Usb,

        Wireless,

        Other
    }
}
