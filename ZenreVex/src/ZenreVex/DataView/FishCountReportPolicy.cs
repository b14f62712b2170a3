using Placeholders;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Groups hands by the number of fish at the table, one bit per fish seat in Position.
    /// </summary>
    public class FishCountReportPolicy : IReportGroupPolicy
    {
        public object GetGroup(HandRecord reportHandData) => reportHandData.PositionCount;
    }
}
