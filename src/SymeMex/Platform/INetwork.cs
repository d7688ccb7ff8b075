/*
 * Checks connectivity, either in general or against a URL, and reports the IP address.
 */
namespace SymeMex.Platform
{
    public interface INetwork
    {
        bool CheckConnection();
        bool CheckConnection(string url);
        string GetIPAddress();
    }
}
