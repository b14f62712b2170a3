using System.Collections.Generic;
using Placeholders;

namespace ZenreVex.DataView
{
    /// <summary>
    /// One row of a winnings report: the group key as title, its totals and its hands.
    /// </summary>
    public class WinningsReportRow
    {
        public object Title { get; set; }
        public WinningsData WinningsData { get; set; }
        public List<HandRecord> ReportHandDatas { get; set; }
    }
}
