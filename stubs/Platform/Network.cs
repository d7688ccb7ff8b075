// Stand-in for the program's INetwork (SymeMex.Platform.Windows.Network asks wininet.dll, which
// only Windows has): CheckConnection really tries a TCP connection to the url's host and port.
using System;
using System.Net.Sockets;
using SymeMex.Operations.Services;
using SymeMex.Platform;

namespace SymeMex.Stubs
{
    public class Network : INetwork
    {
        public bool CheckConnection()
        {
            return CheckConnection(BaseService.GetCurrentUserUrl());
        }

        public bool CheckConnection(string url)
        {
            try
            {
                var uri = new Uri(url);
                using (var client = new TcpClient())
                {
                    return client.ConnectAsync(uri.Host, uri.Port).Wait(2000) && client.Connected;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public string GetIPAddress()
        {
            return "127.0.0.1";
        }
    }
}
