/*
 * Orders winnings report rows by the left bound of the stack-size range in their title. The right
 * bound is ignored.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Common;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    public class StacksizeReportSorter : ICustomSorter, IComparer
    {
        /// <summary>
        /// When never set, this is Ascending, the enum's zero value.
        /// </summary>
        private ListSortDirection _sortDirection;

        #region Implementation of ICustomSorter

        public ListSortDirection SortDirection
        {
            get { return _sortDirection; }
            set { _sortDirection = value; }
        }

        public int Compare(object x, object y)
        {
            Range first = x.Cast<WinningsReportRow>().Title.Cast<Range>();
            Range second = y.Cast<WinningsReportRow>().Title.Cast<Range>();

            // Descending swaps the operands instead of negating the result. Ranges with the same
            // Left bound compare equal.
            return SortDirection == ListSortDirection.Ascending
                ? first.Left.CompareTo(second.Left)
                : second.Left.CompareTo(first.Left);
        }

        #endregion
    }
}
