/*
 * Pairs a traffic source endpoint with a traffic destination endpoint.
 */
namespace JalriVo
{
    public class PokerTableConnection
    {
        public TrafficSource Source;
        public TrafficDestination Destination;
    }
}
