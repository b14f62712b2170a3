/*
 * Turns weighted preflop cells into one text line. Export runs each cell through ToString and
 * AppendCellWeight in order. GetWeight turns the 0–1 weight into a percentage, and any cell whose
 * percentage is near zero becomes null and is left out. Because every step is virtual, a subclass
 * can change the scaling, the per-cell format, or the joining.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using System.Text;
using System.Globalization;

namespace ZenreVex.DataView.Services
{
    public class StandartSolverExporter : ISolverExporter
    {
        public string ToString(WeightedPreflopCell cell)
        {
            var weight = GetWeight(cell);
            if (weight.IsAlmostZero(1e-05))
            {
                return null;
            }

            // Example: a weight of 25 is written as "25.00" with invariant culture, so the hands
            // are wrapped as [25.00]…[/25.00] whatever the machine's locale.
            return
                $"[{weight.ToString("0.00", CultureInfo.InvariantCulture)}]{cell.Cell.PossibleHands.AggregateToStr(", ")}[/{weight.ToString("0.00", CultureInfo.InvariantCulture)}]";
        }


        public virtual void AppendCellWeight(string cellWeightString, StringBuilder sb)
        {
            if (cellWeightString == null)
            {
                return;
            }

            // The separator goes in only after an earlier entry, so skipped null cells never leave
            // a leading or doubled ", ".
            if (sb.Length > 0)
            {
                sb.Append(", ");
            }

            sb.Append(cellWeightString);
        }

        public virtual double GetWeight(WeightedPreflopCell cell)
        {
            // Example: a weight of 0.5 becomes 50.
            return (cell.Weight * 100).Rounded(2);
        }

        public virtual StringBuilder Export(IEnumerable<WeightedPreflopCell> cells)
        {
            var sb = new StringBuilder();
            foreach (var transformedCell in cells)
            {
                AppendCellWeight(ToString(transformedCell), sb);
            }

            return sb;
        }


    }

    /// <summary>
    /// One preflop cell with its relative weight as produced by an IPreflopRangeWeighter; the top
    /// cell is 1.
    /// </summary>
    public class WeightedPreflopCell
    {
        public double Weight;
        public Poker.Entities.PreflopRangeCellHoldem Cell;

        public WeightedPreflopCell(Poker.Entities.PreflopRangeCellHoldem cell, double weight)
        {
            Weight = weight;
            Cell = cell;
        }
    }
}
