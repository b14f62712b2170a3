using System.Collections;
using System.ComponentModel;
using Common;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Orders position rows by seat order; descending puts the earliest position (UTG) first.
    /// </summary>
    public class PositionsReportSorter : ICustomSorter, IComparer
    {
        private ListSortDirection _sortDirection = ListSortDirection.Descending;

        public ListSortDirection SortDirection
        {
            get { return _sortDirection; }
            set { _sortDirection = value; }
        }

        public int Compare(object x, object y)
        {
            var first = (int)x.Cast<WinningsReportRow>().Title.Cast<Positions>();
            var second = (int)y.Cast<WinningsReportRow>().Title.Cast<Positions>();

            return SortDirection == ListSortDirection.Ascending ? first.CompareTo(second) : second.CompareTo(first);
        }
    }
}
