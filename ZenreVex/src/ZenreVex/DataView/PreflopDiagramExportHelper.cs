using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZenreVex.Common;
using ZenreVex.DataView.Services;
using ZenreVex.Poker.Entities;
using Placeholders;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A preflop diagram's range as text for the clipboard: weighted for a solver (each cell by its
    /// own count, or cells grouped into a few colours by their count against the average), or as
    /// plain hand counts.
    /// </summary>
    public static class PreflopDiagramExportHelper
    {
        /// <summary>
        /// The colour groups, as ratios of a cell's weighted count to the range's average.
        /// </summary>
        public static readonly List<Range> OneColorRatios = new List<Range>
        {
            new Range(0, 0.5),
            new Range(0.5, 1),
            new Range(1, 2),
            new Range(2, double.PositiveInfinity),
        };

        public static StringBuilder ExportNumbers(IEnumerable<PreflopCell> cells)
        {
            var sb = new StringBuilder();
            foreach (var cell in cells.Where(c => c.GetHandCount() > 0).OrderBy(c => c.GetCellNumber()))
            {
                if (sb.Length > 0)
                    sb.Append(", ");
                sb.Append(PreflopDiagramHelper.ToPreflopCellAbbr(cell.GetCellNumber())).Append(": ").Append(cell.GetHandCount());
            }
            return sb;
        }

        public static StringBuilder ExportOneCellOneWeight(IEnumerable<PreflopCell> cells, ExportPreflopRangeFormats format)
        {
            var range = GetRange(cells, null);
            return range.IsEmpty ? null : GetExporter(format).Export(new PreflopRangePreciseWeighter().WeightPreflopCells(range));
        }

        public static StringBuilder ExportOneColorOneWeight(IEnumerable<PreflopCell> cells, bool raiseHands, ExportPreflopRangeFormats format)
        {
            var range = GetRange(cells, raiseHands);
            return range.IsEmpty ? null : GetExporter(format).Export(new PreflopRangeWeighter(OneColorRatios).WeightPreflopCells(range));
        }

        /// <summary>
        /// The counts of the raise or the call hands, or of both when raiseHands is null.
        /// </summary>
        private static PreflopRangeHandsCountInfo GetRange(IEnumerable<PreflopCell> cells, bool? raiseHands)
        {
            return new PreflopRangeHandsCountInfo(cells.Select(c => new PreflopCellHandsCountInfo(
                new PreflopRangeCellHoldem(c.GetCellNumber()),
                raiseHands == null ? c.GetHandCount() : raiseHands.Value ? c.RaiseHands?.Count ?? 0 : c.CallHands?.Count ?? 0)));
        }

        /// <summary>
        /// Every offered format reads the "[weight]hands[/weight]" text.
        /// </summary>
        private static ISolverExporter GetExporter(ExportPreflopRangeFormats format)
        {
            return new StandartSolverExporter();
        }
    }
}
