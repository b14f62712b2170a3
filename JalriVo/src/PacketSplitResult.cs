/*
 * Pairs a split packet with the packets that resulted from it.
 */
using System.Collections.Generic;

namespace JalriVo
{
    public class PacketSplitResult
    {
        public PacketReceivedEventArgs SplittedPacket;
        public List<PacketReceivedEventArgs> ResultedPackets;
    }
}
