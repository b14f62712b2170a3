/*
 * Maps a network connection's source and destination endpoints to the id of the process that owns
 * it.
 */
using System.Net;

namespace JalriVo
{
    public interface INetworkConnectionProcessProvider
    {
        int GetProcessId(IPEndPoint source, IPEndPoint destination);
    }
}
