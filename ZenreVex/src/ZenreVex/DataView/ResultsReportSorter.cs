/*
 * Orders winnings report rows by the game type in their title. Keys are checked in a fixed order:
 * big blind amount, table size, then the no-limit, pot-limit, limit, zoom and cap flags. The first
 * key that differs decides. Rows that match on every key compare equal. The sort starts as
 * Descending.
 */
using System.Collections;
using System.ComponentModel;
using Common;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    public class ResultsReportSorter : ICustomSorter, IComparer
    {
        private ListSortDirection _sortDirection = ListSortDirection.Descending;

        #region Implementation of ICustomSorter

        public int Compare(object x, object y)
        {
            ReportGameType first = x.Cast<WinningsReportRow>().Title.Cast<ReportGameType>();
            ReportGameType second = y.Cast<WinningsReportRow>().Title.Cast<ReportGameType>();

            // A larger value or a set flag returns multi. For example, BB amounts 2 vs 1 give 1
            // when Ascending, so the 2 bb row sorts after, and -1 when Descending, so it sorts
            // first.
            var multi = SortDirection == ListSortDirection.Ascending ? 1 : -1;

            if (first.BBAmount != second.BBAmount)
                return first.BBAmount > second.BBAmount ? multi : -multi;

            if (first.TableSize != second.TableSize)
                return first.TableSize > second.TableSize ? multi : -multi;

            if (first.IsNoLimit != second.IsNoLimit)
                return first.IsNoLimit ? multi : -multi;

            if (first.IsPotLimit != second.IsPotLimit)
                return first.IsPotLimit ? multi : -multi;

            if (first.IsLimit != second.IsLimit)
                return first.IsLimit ? multi : -multi;

            if (first.IsZoom != second.IsZoom)
                return first.IsZoom ? multi : -multi;

            if (first.IsCap != second.IsCap)
                return first.IsCap ? multi : -multi;

            return 0;
        }

        public ListSortDirection SortDirection
        {
            get { return _sortDirection; }
            set { _sortDirection = value; }
        }

        #endregion
    }
}
