/*
 * Fluent helpers for building WPF Grid and Panel layouts in code. Row and column builders return
 * the grid so calls can be chained. Add places an element through the Grid attached properties,
 * and the AddChild variants return the element itself so it can be configured further.
 * AddMinimumRowsAndColumns grows the definitions so that a target cell exists before an element is
 * placed there.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common;

namespace ZenreVex.Common
{
    public static class GridExtensions
    {
        /// <summary>
        /// Every added column gets the same width and minimum width; a count of zero or less adds
        /// nothing.
        /// </summary>
        public static Grid AddColumns(this Grid grid, int count, GridLength width, double minWidth = 0)
        {
            for (int i = 0; i < count; i++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = width, MinWidth = minWidth });
            }

            return grid;
        }

        public static Grid AddRows(this Grid grid, int count, GridLength height, double minHeight = 0)
        {
            for (int i = 0; i < count; i++)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = height, MinHeight = minHeight });
            }

            return grid;
        }

        public static Grid AddRowsAutoHeight(this Grid grid, int count)
        {
            for (int i = 0; i < count; i++)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            return grid;
        }

        /// <summary>
        /// A default RowDefinition takes WPF's default height of one star, so these rows share the
        /// leftover space equally.
        /// </summary>
        public static Grid AddRows(this Grid grid, int count)
        {
            for (int i = 0; i < count; i++)
            {
                grid.RowDefinitions.Add(new RowDefinition());
            }

            return grid;
        }

        public static Grid AddRowAutoHeight(this Grid grid)
        {
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            return grid;
        }

        /// <summary>
        /// With the default Auto type, WPF ignores the numeric height; AddRow(GridUnitType.Star, 2)
        /// gives a 2* row.
        /// </summary>
        public static Grid AddRow(this Grid grid, GridUnitType gridUnitType = GridUnitType.Auto, int height = 1)
        {
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(height, gridUnitType) });
            return grid;
        }

        public static Grid AddColumn(this Grid grid, GridUnitType gridUnitType = GridUnitType.Auto, int width = 1)
        {
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, gridUnitType) });
            return grid;
        }

        /// <summary>
        /// A null grid or element returns the grid unchanged and adds nothing. Spans are always
        /// set, so any earlier span on the element is reset to the given values. A margin is
        /// applied only when it is nonzero and the element is a FrameworkElement, so passing 0
        /// keeps the element's existing Margin.
        /// </summary>
        public static Grid Add(this Grid grid, UIElement el, int column, int row, double margin = 0, int columnSpan = 1,
            int rowSpan = 1)
        {
            if (grid == null || el == null)
            {
                return grid;
            }

            Grid.SetColumn(el, column);
            Grid.SetRow(el, row);
            Grid.SetColumnSpan(el, columnSpan);
            Grid.SetRowSpan(el, rowSpan);

            var fe = el as FrameworkElement;
            if (fe != null && !margin.IsAlmostEqual(0, 0.000001))
            {
                fe.Margin = new Thickness(margin);
            }

            grid.Children.Add(el);
            return grid;
        }

        /// <summary>
        /// The text block is placed with no margin and returned rather than the grid.
        /// </summary>
        public static TextBlock AddTextBlock(this Grid grid, string text, FontOptions fontOptions, int column = 0,
            int row = 0, int columnSpan = 1, int rowSpan = 1)
        {
            var tb = new TextBlock { Text = text }.WithFontOptions(fontOptions);
            return grid.AddChild(tb, column, row, 0, columnSpan, rowSpan);
        }

        /// <summary>
        /// Same placement as Add, but returns the element typed as T, so callers can keep
        /// configuring it.
        /// </summary>
        public static T AddChild<T>(this Grid grid, T el, int column, int row, double margin = 0, int columnSpan = 1,
            int rowSpan = 1)
            where T : UIElement
        {
            grid.Add(el, column, row, margin, columnSpan, rowSpan);
            return el;
        }

        /// <summary>
        /// Places a new horizontal StackPanel in the given cell and returns the panel so children
        /// can be appended to it.
        /// </summary>
        public static StackPanel AddHorizontalStackPanel(this Grid grid, int column, int row, int columnSpan = 1)
        {
            var sp = new StackPanel { Orientation = Orientation.Horizontal };
            grid.AddChild(sp, column, row, 0, columnSpan);
            return sp;
        }

        /// <summary>
        /// Appends to a panel (e.g. a vertical StackPanel) and returns the child.
        /// </summary>
        public static T AddChild<T>(this Panel panel, T el) where T : UIElement
        {
            panel.Children.Add(el);
            return el;
        }

        public static TextBlock AddTextBlock(this Panel panel, string text)
        {
            return panel.AddChild(new TextBlock { Text = text });
        }

        public static StackPanel AddHorizontalStackPanel(this Panel panel)
        {
            return panel.AddChild(new StackPanel { Orientation = Orientation.Horizontal });
        }

        /// <summary>
        /// row and col are zero-based indices. On an empty grid, row 2 and col 0 yield 3 rows and 1
        /// column. Definitions are only added, never removed, and the new ones are star-sized by
        /// default. Note the row-then-column parameter order here.
        /// </summary>
        public static void AddMinimumRowsAndColumns(this Grid grid, int row, int col)
        {
            while (grid.ColumnDefinitions.Count < col + 1)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition());
            }

            while (grid.RowDefinitions.Count < row + 1)
            {
                grid.RowDefinitions.Add(new RowDefinition());
            }
        }

        /// <summary>
        /// Takes the column first and the row second, the reverse of AddMinimumRowsAndColumns; the
        /// grid's definitions are not touched.
        /// </summary>
        public static UIElement SetRowAndColumn(this UIElement el, int col, int row)
        {
            Grid.SetRow(el, row);
            Grid.SetColumn(el, col);
            return el;
        }

        /// <summary>
        /// Returns the element so it can be chained with SetRowAndColumn.
        /// </summary>
        public static UIElement SetGridSpan(this UIElement el, int columnSpan, int rowSpan = 1)
        {
            Grid.SetColumnSpan(el, columnSpan);
            Grid.SetRowSpan(el, rowSpan);
            return el;
        }

        /// <summary>
        /// Removes children and both kinds of definition, leaving an empty grid ready to rebuild.
        /// </summary>
        public static void ClearAll(this Grid grid)
        {
            grid.Children.Clear();
            grid.RowDefinitions.Clear();
            grid.ColumnDefinitions.Clear();
        }

        /// <summary>
        /// Cast is deferred, so the sequence reads the live Children collection each time it is
        /// enumerated.
        /// </summary>
        public static IEnumerable<UIElement> ChildrenEnamerable(this Grid grid)
        {
            return grid.Children.Cast<UIElement>();
        }

        /// <summary>
        /// Returns the same definition so it can be set inline while adding it.
        /// </summary>
        public static ColumnDefinition WithMinWidth(this ColumnDefinition columnDefinition, double minWidth)
        {
            columnDefinition.MinWidth = minWidth;
            return columnDefinition;
        }

        public static RowDefinition WithMinHeight(this RowDefinition rowDefinition, double minHeight)
        {
            rowDefinition.MinHeight = minHeight;
            return rowDefinition;
        }
    }
}
