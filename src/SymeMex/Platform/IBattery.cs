/*
 * Battery readings: charge percentage, charging status, power source and power-saving mode.
 */
namespace SymeMex.Platform
{
    public interface IBattery
    {
        int RemainingChargePercent { get; }
        BatteryStatus Status { get; }
        PowerSource PowerSource { get; }
        bool IsPowerSaving { get;  }

    }
}
