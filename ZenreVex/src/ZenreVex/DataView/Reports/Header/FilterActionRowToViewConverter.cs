/*
 * Builds a one-row Grid for a filter action row, with one column per action string; every column
 * except the last also holds a thin vertical separator after its text. Columns share the size
 * group "FilterActionRows", so inside a WPF shared-size scope the matching columns of different
 * rows take the same width. For actions [Fold, Call, Raise] the grid gets three columns, with
 * separators after Fold and Call; an empty list yields an empty grid.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using Common;
using ZenreVex.Common;

namespace ZenreVex.DataView.Reports.Header
{
    public class FilterActionRowToViewConverter : MarkupConverter
    {
        private static Brush SeparatorBrush = "#80000000".ToBrush();

        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be an IFilterActionRowViewModel; any other type makes this cast
            // throw.
            List<string> actions = ((IFilterActionRowViewModel)value).Actions;
            Grid grid = new Grid();
            for (int i = 0; i < actions.Count; i++)
            {
                string action = actions[i];
                grid.ColumnDefinitions.Add(new ColumnDefinition { SharedSizeGroup = "FilterActionRows" });
                if (i == actions.Count - 1)
                {
                    grid.AddChild(new TextBlock { Text = action }.AlignToCenter(), i, 0);
                }
                else
                {
                    grid.AddChild(new StackPanel().WithChildren(
                        new TextBlock { Text = action }.AlignToCenter(),
                        new Separator { Background = SeparatorBrush, Width = 1, Height = 20 }.WithMargin(4, 0, 4, 0).AlignToCenter()), i, 0);
                }
            }
            return grid;
        }
    }
}
