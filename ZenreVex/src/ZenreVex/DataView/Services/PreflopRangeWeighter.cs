/*
 * Gives cells coarse weights by bucketing them into ratio groups. Each cell is put into the first
 * group whose ratio range holds its count divided by the range average. A cell that matches no
 * range goes to the nearest group. The first non-empty group in the sorted order becomes the
 * reference, and its cells get weight 1. Cells in every other group get that group's mean count
 * divided by the reference group's mean. Because this is an iterator, grouping runs only when the
 * result is enumerated, and the groups it fills are fields of the weighter.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;

namespace ZenreVex.DataView.Services
{
    public class PreflopRangeWeighter : IPreflopRangeWeighter
    {
        private readonly List<PreflopRangeWeightGroup> AvgCountGroups;

        /// <summary>
        /// Sorting by descending left bound makes FirstOrDefault try high-ratio ranges first. A
        /// ratio covered by two ranges lands in the one with the larger left bound.
        /// </summary>
        public PreflopRangeWeighter(List<Range> toAvgCountRatios)
        {
            AvgCountGroups = toAvgCountRatios.Select(h => new PreflopRangeWeightGroup(h)).ToList();
            // invert OrderBy. Required to first match biggest ratios
            AvgCountGroups.SortBy(h => -h.ToAvgRatioRange.Left);
        }


        public IEnumerable<WeightedPreflopCell> WeightPreflopCells(PreflopRangeHandsCountInfo range)
        {
            if (range == null)
            {
                throw new System.ArgumentNullException(nameof(range));
            }
            // An empty range yields no cells and leaves the groups untouched.
            if (range.IsEmpty)
            {
                yield break;
            }

            var cells = range.Cells.NotNull();
            foreach (var countInfo in cells)
            {
                var pickedGroup = AvgCountGroups.FirstOrDefault(h => h.Hits(countInfo, range.AverageWeightedCellCount));
                if (pickedGroup != null)
                {
                    pickedGroup.Add(countInfo);
                }
                else
                {
                    // pick similar by ratio
                    var nearRatio = AvgCountGroups.FirstWithMinValue(h => h.ToAvgRatioRange.AbsDistanceTo(countInfo.WeightedHandsCount));
                    nearRatio.Add(countInfo);
                }
            }

            // Groups with no cells have a NaN average, and NaN > 0 is false, so they are skipped.
            // The reference is therefore the highest-ratio group holding cells.
            var topAvgGroup = AvgCountGroups.FirstOrDefault(h => h.AverageHandsCount > 0);

            if (topAvgGroup == null)
            {
                throw new System.InvalidOperationException("Top Group can't be null");
            }


            foreach (var countInfo in topAvgGroup.Cells.NotNull())
            {
                yield return new WeightedPreflopCell(countInfo.Cell, 1);
            }

            var otherAvgGroups = AvgCountGroups.NotEqual(topAvgGroup);
            foreach (var averageCountGroup in otherAvgGroups)
            {
                foreach (var countInfo in averageCountGroup.Cells.NotNull())
                {
                    // Example: a reference mean of 40 and a group mean of 10 give every cell in
                    // that group a weight of 0.25.
                    yield return new WeightedPreflopCell(countInfo.Cell, averageCountGroup.AverageHandsCount / topAvgGroup.AverageHandsCount);
                }
            }
        }
    }
}
