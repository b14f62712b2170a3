/*
 * PacketDotNet TCP packet filter whose bool answer from Proceed decides whether a packet is
 * handled further.
 */
using PacketDotNet;

namespace ZenreVex.Common
{
    public interface ITcpPacketFilter
    {
        bool Proceed(TcpPacket packet);
    }
}
