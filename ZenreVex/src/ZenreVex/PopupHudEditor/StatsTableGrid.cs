using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Lays out the cells of a stats table: each child (whose DataContext is a
    /// StatsTableCellViewModel) takes its column and row and their spans. A column is as wide as
    /// its widest single cell and a row as high as its highest; a spanned cell that needs more
    /// widens its last column or row.
    /// </summary>
    public class StatsTableGrid : Panel
    {
        private double[] columnWidths = new double[0];
        private double[] rowHeights = new double[0];

        private static StatsTableCellViewModel GetCell(UIElement child) => (child as FrameworkElement)?.DataContext as StatsTableCellViewModel;

        protected override Size MeasureOverride(Size availableSize)
        {
            var cells = InternalChildren.Cast<UIElement>().Select(child => new { Child = child, Cell = GetCell(child) }).Where(x => x.Cell != null).ToList();
            var columns = cells.Select(x => x.Cell.Column + x.Cell.ColumnSpan).DefaultIfEmpty(0).Max();
            var rows = cells.Select(x => x.Cell.Row + x.Cell.RowSpan).DefaultIfEmpty(0).Max();
            columnWidths = new double[columns];
            rowHeights = new double[rows];

            foreach (var x in cells)
            {
                x.Child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            }

            // Single cells first, then spanned cells add what they lack to their last column/row.
            foreach (var x in cells.OrderBy(x => x.Cell.ColumnSpan > 1 || x.Cell.RowSpan > 1))
            {
                var lastColumn = x.Cell.Column + x.Cell.ColumnSpan - 1;
                var lastRow = x.Cell.Row + x.Cell.RowSpan - 1;
                var width = Enumerable.Range(x.Cell.Column, x.Cell.ColumnSpan - 1).Sum(c => columnWidths[c]);
                var height = Enumerable.Range(x.Cell.Row, x.Cell.RowSpan - 1).Sum(r => rowHeights[r]);
                columnWidths[lastColumn] = Math.Max(columnWidths[lastColumn], x.Child.DesiredSize.Width - width);
                rowHeights[lastRow] = Math.Max(rowHeights[lastRow], x.Child.DesiredSize.Height - height);
            }

            return new Size(columnWidths.Sum(), rowHeights.Sum());
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (UIElement child in InternalChildren)
            {
                var cell = GetCell(child);
                if (cell == null || cell.Column + cell.ColumnSpan > columnWidths.Length || cell.Row + cell.RowSpan > rowHeights.Length)
                    continue;

                var x = columnWidths.Take(cell.Column).Sum();
                var y = rowHeights.Take(cell.Row).Sum();
                var width = columnWidths.Skip(cell.Column).Take(cell.ColumnSpan).Sum();
                var height = rowHeights.Skip(cell.Row).Take(cell.RowSpan).Sum();
                child.Arrange(new Rect(x, y, width, height));
            }

            return finalSize;
        }
    }
}
