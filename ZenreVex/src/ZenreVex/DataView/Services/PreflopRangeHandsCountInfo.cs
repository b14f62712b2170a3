using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.DataView.Services
{
    /// <summary>
    /// The cells of a preflop range with their hand counts (cells without hands are left out).
    /// </summary>
    public class PreflopRangeHandsCountInfo
    {
        public PreflopRangeHandsCountInfo(IEnumerable<PreflopCellHandsCountInfo> cells)
        {
            Cells = cells.Where(c => c.HandsCount > 0).ToList();
        }

        public List<PreflopCellHandsCountInfo> Cells { get; }

        public bool IsEmpty => Cells.Count == 0;

        public double AverageWeightedCellCount => IsEmpty ? 0 : Cells.Average(c => c.WeightedHandsCount);
    }
}
