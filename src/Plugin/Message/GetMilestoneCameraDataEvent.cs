/*
 * Holds an IP address, a token and network credentials together as one message object.
 */
using System.Net;

namespace Plugin.Message
{
    public class GetMilestoneCameraDataEvent
    {
        public string IpAddress { get; set; }
        public string Token { get; set; }
        public ICredentials Credentials { get; set; }
    }
}
