using System.Net;
using System.Net.Sockets;

namespace TORVEZA.Tests
{
    /// <summary>
    /// A port of this machine that nothing listens on, for the stand-ins the tests start.
    /// </summary>
    internal static class LocalPort
    {
        internal static int Free()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
