/*
 * Wraps the source IP endpoint of a table connection.
 */
using System.Net;
using JalriVo.Traffic;

namespace JalriVo
{
    public class TrafficSource
    {
        public IPEndPoint IPEndPoint;
    }
}
