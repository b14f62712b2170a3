/*
 * Receives each packet event for logging, with the same signature as the sniffer observer.
 */
using JalriVo;

namespace ZenreVex.Common
{
    public interface ITrafficLogger
    {
        void OnPacketReceived(PacketReceivedEventArgs e);
    }
}
