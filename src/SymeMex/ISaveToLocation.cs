/*
 * Supplies the save path and the statistics file path through out parameters, each returning
 * success.
 */
namespace SymeMex
{
    internal interface ISaveToLocation
    {
        bool GetSaveLocation(out string strLocation);
        bool GetStatsFileLocation (out string strLocation);
    }
}
