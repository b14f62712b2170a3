/*
 * Compares report rows by tournament type. It accepts tournament winnings rows, whose title holds
 * the type, and last-tournaments rows, which carry the type directly. The order is ascending by
 * default.
 */
using ZenreVex.DataModel;
using ZenreVex.Common;
using System.Collections;
using System.ComponentModel;
using Common;

namespace ZenreVex.DataView
{
    public class TournamentTypeSorter : ICustomSorter, IComparer
    {
        private ListSortDirection sortDir = ListSortDirection.Ascending;

        public int Compare(object x, object y)
        {
            // Each operand is resolved on its own, so the two row kinds can be mixed in one
            // comparison.
            TournamentType type = x is TournamentWinningsRow row ? row.Title.Cast<TournamentType>() : (x as LastTournamentsReportRow).Type;
            TournamentType otherType = y is TournamentWinningsRow otherRow ? otherRow.Title.Cast<TournamentType>() : (y as LastTournamentsReportRow).Type;

            if (SortDirection == ListSortDirection.Ascending)
            {
                return type.CompareTo(otherType);
            }
            else
            {
                // Descending order swaps the operands instead of negating the result.
                return otherType.CompareTo(type);
            }
        }

        public ListSortDirection SortDirection 
        {
            get => sortDir;
            set =>  sortDir = value;
        }
    }
} 
