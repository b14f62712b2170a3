/*
 * Turns a count of preflop range hands into a sequence of weighted preflop cells.
 */
using ZenreVex.DataModel;
using System.Collections.Generic;

namespace ZenreVex.DataView.Services
{
    public interface IPreflopRangeWeighter
    {
        IEnumerable<WeightedPreflopCell> WeightPreflopCells(PreflopRangeHandsCountInfo range);
    }
}
