/*
 * Orders cells row by row and then by column within a row, e.g. (1,3) before (2,0), and (2,0)
 * before (2,1).
 */
using System.Collections.Generic;

namespace ZenreVex.Model
{
    public class StatsTableCellComparer : IComparer<StatsTableCell>
    {
        public int Compare(StatsTableCell x, StatsTableCell y)
        {
            if (x.Row != y.Row)
                return x.Row.CompareTo(y.Row);
            
            return x.Column.CompareTo(y.Column);
        }
    }
}
