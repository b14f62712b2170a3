using System.Globalization;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The 13x13 hold'em preflop grid, cell = row * 13 + column with aces first: pairs on the
    /// diagonal, suited hands above it, offsuit hands below it.
    /// </summary>
    public static class PreflopDiagramHelper
    {
        private const string Ranks = "AKQJT98765432";

        public static int GetRow(int cellNmb) => cellNmb / 13;

        public static int GetColumn(int cellNmb) => cellNmb % 13;

        public static int GetCellNmb(int row, int column) => row * 13 + column;

        /// <summary>Combinations in the cell: 6 for a pair, 4 suited, 12 offsuit.</summary>
        public static int GetCellWeight(int cellNmb)
        {
            int row = GetRow(cellNmb), column = GetColumn(cellNmb);
            return row == column ? 6 : column > row ? 4 : 12;
        }

        /// <summary>"AA", "AKs" or "AKo".</summary>
        public static string ToPreflopCellAbbr(int cellNmb)
        {
            int row = GetRow(cellNmb), column = GetColumn(cellNmb);
            if (row == column)
                return new string(Ranks[row], 2);
            return column > row ? $"{Ranks[row]}{Ranks[column]}s" : $"{Ranks[column]}{Ranks[row]}o";
        }

        /// <summary>
        /// Sizes with card markers get the ranks written above the columns and left of the rows.
        /// </summary>
        public static void SetAdorners(UIElement element, PreflopDiagramSize size)
        {
            if (!size.ShowCardMarkers)
                return;
            var layer = AdornerLayer.GetAdornerLayer(element);
            layer?.Add(new CardMarkersAdorner(element, size.Edge / 13));
        }

        private class CardMarkersAdorner : Adorner
        {
            private readonly double cellEdge;

            public CardMarkersAdorner(UIElement element, double cellEdge) : base(element)
            {
                this.cellEdge = cellEdge;
                IsHitTestVisible = false;
            }

            protected override void OnRender(DrawingContext drawingContext)
            {
                var typeface = new Typeface("Arial");
                for (var i = 0; i < 13; i++)
                {
                    var text = new FormattedText(Ranks[i].ToString(), CultureInfo.InvariantCulture, FlowDirection.LeftToRight, typeface, 8, Brushes.Gray);
                    drawingContext.DrawText(text, new Point(i * cellEdge + (cellEdge - text.Width) / 2, -10));
                    drawingContext.DrawText(text, new Point(-8, i * cellEdge + (cellEdge - text.Height) / 2));
                }
            }
        }
    }
}
