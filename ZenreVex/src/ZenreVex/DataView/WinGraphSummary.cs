using System;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Totals shown beside a win graph; filled by WinGraphHelper.GetWinGraphViewData.
    /// </summary>
    public class WinGraphSummary
    {
        public int HandsCount { get; set; }
        public AmountUnits AmountUnits { get; set; }
        public TimeSpan TimePlayed { get; set; }
        public DateTime DateStarts { get; set; }
        public DateTime DateEnds { get; set; }
        public double NetWon { get; set; }
        public double EvNetWon { get; set; }
        public int HandsPerHour { get; set; }
        public double TablesCountAverage { get; set; }
        public double WinRateBb100 { get; set; }
    }
}
