/*
 * Reads captured packets one at a time from a sniffer, which the factory creates for a given
 * traffic source and destination.
 */
namespace JalriVo
{
    public interface ITrafficSniffer
    {
        PacketReceivedEventArgs ReadNextPacket();
    }

    public interface ITrafficSnifferFactory
    {
        ITrafficSniffer Create(TrafficSource source, TrafficDestination destination);
    }
}
