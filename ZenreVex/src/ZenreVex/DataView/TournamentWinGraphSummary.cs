using System;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Totals shown beside a tournaments win graph; filled by TournamentsWinningsGraphHelper.
    /// </summary>
    public class TournamentWinGraphSummary
    {
        public int TournamentsCount { get; set; }
        public Currencies Currency { get; set; }
        public DateTime DateStarts { get; set; }
        public DateTime DateEnds { get; set; }
        public double NetWon { get; set; }
        public double TotalBuyIns { get; set; }
        public double Roi { get; set; }
        public int InTheMoneyCount { get; set; }
    }
}
