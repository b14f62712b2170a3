using Placeholders;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Groups hands of full-ring tables (more than 6 seats) by the player's position.
    /// </summary>
    public class PositionsFullRingReportPolicy : IReportGroupPolicy
    {
        public object GetGroup(HandRecord reportHandData) =>
            reportHandData.MaxPlayers > 6 ? (object)reportHandData.PositionsInPot : null;
    }
}
