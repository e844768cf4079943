/*
 * Turns a "host:port" string into an IPEndPoint, resolving a host name through DNS when the text
 * is not a literal address.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace QuickTransferLibV2.Misc
{
    public static class HelperMisc
    {
        /// <summary>
        /// "host:port" (an address or a name) as an endpoint.
        /// </summary>
        public static IPEndPoint GetIPEndPoint(string address)
        {
            IPEndPoint endPoint;
            if (IPEndPoint.TryParse(address, out endPoint))
            {
                return endPoint;
            }
            int index = address.LastIndexOf(':');
            // Splitting at the last ':' leaves the port after it, and IPv4 results come first. A
            // missing ':' or an unresolvable name makes this throw.
            IPAddress ip = Dns.GetHostAddresses(address.Substring(0, index)).OrderBy(v => v.AddressFamily == AddressFamily.InterNetwork ? 0 : 1).First();
            return new IPEndPoint(ip, int.Parse(address.Substring(index + 1)));
        }
    }
}
