/*
 * Non-generic IComparer that also holds a settable sort direction, so one object carries both the
 * comparison and its order.
 */
using System.ComponentModel;

namespace ZenreVex.Common
{
    public interface ICustomSorter : System.Collections.IComparer
    {
        ListSortDirection SortDirection { get; set; }
    }
}
