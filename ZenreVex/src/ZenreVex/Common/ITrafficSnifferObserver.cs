/*
 * Callback for each packet received by a traffic sniffer, passed as its event arguments.
 */
using JalriVo;

namespace ZenreVex.Common
{
    public interface ITrafficSnifferObserver
    {
        void OnPacketReceived(PacketReceivedEventArgs e);
    }
}
