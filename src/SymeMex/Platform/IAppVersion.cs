/*
 * Reports the app's version string and its integer build number.
 */
namespace SymeMex.Platform
{
    public interface IAppVersion
    {
        string GetVersion();
        int GetBuild();
    }
}
