/*
 * Orders tournament winnings rows by the total buy-in of their BuyinRake title, counting an
 * unknown total as zero; the order is descending by default.
 */
using ZenreVex.Common;
using System.Collections;
using System.ComponentModel;
using Common;

namespace ZenreVex.DataView
{
    public class BuyinReportSorter : ICustomSorter, IComparer
    {
        public int Compare(object x, object y)
        {
            BuyinRake buyIn = x.Cast<TournamentWinningsRow>().Title.Cast<BuyinRake>();
            BuyinRake otherBuyIn = y.Cast<TournamentWinningsRow>().Title.Cast<BuyinRake>();

            // Multiplying by -1 reverses the order for descending sorts.
            return buyIn.BuyInTotal.GetValueOrDefault().CompareTo(otherBuyIn.BuyInTotal.GetValueOrDefault()) * (SortDirection == ListSortDirection.Ascending ? 1 : -1);
        }

        public ListSortDirection SortDirection { get; set; } = ListSortDirection.Descending;
    }
}
