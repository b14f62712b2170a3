/*
 * Scales every cell against the cell with the largest weighted hand count, so that cell gets 1 and
 * the rest get proportions of it.
 */
using System.Collections.Generic;
using Common;
using ZenreVex.DataModel;

namespace ZenreVex.DataView.Services
{
    public class PreflopRangePreciseWeighter : IPreflopRangeWeighter
    {
        public IEnumerable<WeightedPreflopCell> WeightPreflopCells(PreflopRangeHandsCountInfo range)
        {
            // The top cell gets weight 1 in the loop below.
            var topCell = range.Cells.FirstWithMaxValue(h => h.WeightedHandsCount);

            foreach (var countInfo in range.Cells)
            {
                // Example: with a top count of 8, a cell counting 2 gets 2 / 8 = 0.25.
                yield return new WeightedPreflopCell(countInfo.Cell, countInfo.WeightedHandsCount / topCell.WeightedHandsCount);
            }
        }
    }
}
