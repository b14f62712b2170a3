using System.Collections;
using System.ComponentModel;
using Common;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Orders rows by the number of fish at the table.
    /// </summary>
    public class FishCountReportSorter : ICustomSorter, IComparer
    {
        private ListSortDirection _sortDirection;

        public ListSortDirection SortDirection
        {
            get { return _sortDirection; }
            set { _sortDirection = value; }
        }

        public int Compare(object x, object y)
        {
            var first = x.Cast<WinningsReportRow>().Title.Cast<int>();
            var second = y.Cast<WinningsReportRow>().Title.Cast<int>();

            return SortDirection == ListSortDirection.Ascending ? first.CompareTo(second) : second.CompareTo(first);
        }
    }
}
