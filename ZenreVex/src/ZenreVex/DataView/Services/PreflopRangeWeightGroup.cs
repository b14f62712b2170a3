using System.Collections.Generic;
using ZenreVex.Common;
using ZenreVex.DataModel;

namespace ZenreVex.DataView.Services
{
    /// <summary>
    /// Collects the cells whose count-to-average ratio falls inside one Range, and keeps a running
    /// total so their mean count is available. PreflopRangeWeighter tests each cell with Hits and
    /// adds it with Add.
    /// </summary>
    public class PreflopRangeWeightGroup
    {
        private readonly Range _toAvgRatioRange;
        public Range ToAvgRatioRange => _toAvgRatioRange;

        private double _weightedCountTotal = 0.0;
        /// <summary>
        /// An empty group computes 0.0 / 0 as a double, which gives NaN rather than throwing.
        /// </summary>
        public double AverageHandsCount => _weightedCountTotal / Cells.Count;
        public List<PreflopCellHandsCountInfo> Cells = new List<PreflopCellHandsCountInfo>();

        public PreflopRangeWeightGroup(Range toAvgRatioRange)
        {
            _toAvgRatioRange = toAvgRatioRange;
        }

        public bool Hits(PreflopCellHandsCountInfo cell, double avgWeightedHandsCount)
        {
            // The ratio is the cell's count over the range average. Example: 6 against an average
            // of 3 gives 2, checked against the range with a 1e-05 tolerance.
            return ToAvgRatioRange.Contains(cell.WeightedHandsCount / avgWeightedHandsCount, 1e-05);
        }

        public void Add(PreflopCellHandsCountInfo cell)
        {
            Cells.Add(cell);
            _weightedCountTotal += cell.WeightedHandsCount;
        }
    }
}
