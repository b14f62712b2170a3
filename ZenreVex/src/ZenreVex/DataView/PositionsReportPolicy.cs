using Placeholders;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Groups hands of short-handed tables (up to 6 seats) by the player's position; hands of
    /// full-ring tables give no group.
    /// </summary>
    public class PositionsReportPolicy : IReportGroupPolicy
    {
        public object GetGroup(HandRecord reportHandData) =>
            reportHandData.MaxPlayers <= 6 ? (object)reportHandData.PositionsInPot : null;
    }
}
