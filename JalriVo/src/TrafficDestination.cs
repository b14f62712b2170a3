/*
 * Wraps the destination IP endpoint of a table connection.
 */
using System.Net;

namespace JalriVo
{
    public class TrafficDestination
    {
        public IPEndPoint IPpEndPoint;
    }
}
