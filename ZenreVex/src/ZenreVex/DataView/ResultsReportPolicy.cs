using Placeholders;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Groups hands by game type (big blind, table size, format).
    /// </summary>
    public class ResultsReportPolicy : IReportGroupPolicy
    {
        public object GetGroup(HandRecord reportHandData) => ReportGameType.FromHand(reportHandData);
    }
}
