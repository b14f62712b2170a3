using System.Collections.Generic;
using Common;
using ZenreVex.DataModel;

namespace ZenreVex.DataView.Services
{
    public class PreflopRangePreciseWeighter : IPreflopRangeWeighter
    {
        public IEnumerable<WeightedPreflopCell> WeightPreflopCells(PreflopRangeHandsCountInfo range)
        {
            // The top cell is emitted first with weight 1 and then again inside the loop below, so
            // it appears twice in the output.
            var topCell = range.Cells.FirstWithMaxValue(h => h.WeightedHandsCount);
            yield return new WeightedPreflopCell(topCell.Cell, 1);

            foreach (var countInfo in range.Cells)
            {
                // Each weight is the cell's count divided by the top count, e.g. 30 against a top
                // of 120 gives 0.25.
                yield return new WeightedPreflopCell(countInfo.Cell, countInfo.WeightedHandsCount / topCell.WeightedHandsCount);
            }
        }
    }
}
