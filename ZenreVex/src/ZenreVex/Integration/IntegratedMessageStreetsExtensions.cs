/*
 * Maps integration street values to Streets: Preflop, Flop and Turn map by name, and every other
 * value, not only River, becomes River.
 */
using dalbeRel;

namespace ZenreVex.Integration
{
    public static class IntegratedMessageStreetsExtensions
    {
        public static Streets ToH2nStreet(this IntegratedMessageStreets street)
        {
            if (street == IntegratedMessageStreets.Preflop) return Streets.Preflop;
            if (street == IntegratedMessageStreets.Flop) return Streets.Flop;
            if (street == IntegratedMessageStreets.Turn) return Streets.Turn;
            return Streets.River;
        }
    }
}
