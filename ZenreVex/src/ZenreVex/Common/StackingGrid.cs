/*
 * Grid subclass that stacks children row by row and ignores the sizes of its row and column
 * definitions. MeasureOverride measures every child at infinite size and buckets it by row and
 * column into arr_dc. ArrangeOverride reads those buckets, so it relies on a measure pass having
 * run first. Each row is as wide as its children's desired widths summed and as tall as its
 * tallest child.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System;
using System.Linq;
using Common;
namespace ZenreVex.Common
{
    public class StackingGrid : Grid 
    {
        List<UIElement>[][] arr_dc;

        protected override Size MeasureOverride(Size constraint)
        {
            this.arr_dc = new List<UIElement>[this.RowDefinitions.Count][];
            for (int i_r = 0; i_r < this.RowDefinitions.Count; i_r++)
            {
                this.arr_dc[i_r] = new List<UIElement>[ColumnDefinitions.Count];
            }

            Size s_Infinite = new Size(Double.PositiveInfinity, Double.PositiveInfinity);
            foreach (UIElement el_ in this.Children)
            {
                el_.Measure(s_Infinite);
                int i_r = GetRow(el_);
                int i_c = GetColumn(el_);
                // Indices past the last definition are clamped, so Grid.Row=5 in a three-row grid
                // lands in row 2.
                if (i_r >= RowDefinitions.Count) i_r = RowDefinitions.Count - 1;
                if (i_c >= ColumnDefinitions.Count) i_c = ColumnDefinitions.Count - 1;
                var ls_els = arr_dc[i_r][i_c];
                if (ls_els != null) ls_els.Add(el_);
                else arr_dc[i_r][i_c] = new List<UIElement> { el_ };
            }

            Size s_avail_truct = new Size(0.0, 0.0);
            for (int i_r = 0; i_r < RowDefinitions.Count; i_r++)
            {
                Size s_row = new Size();
                for (int i_c = 0; i_c < ColumnDefinitions.Count; i_c++)
                {
                    var ls_els = arr_dc[i_r][i_c];
                    if (ls_els != null)
                    {
                        // E.g. row 0 holding children 40×20 and 60×30 gives 100×30; adding row 1
                        // with one 80×10 child makes the result 100×40.
                        s_row.Width += ls_els.Sum(h => h.DesiredSize.Width);
                        s_row.Height = Math.Max(s_row.Height, ls_els.MaxOrDefault(h => h.DesiredSize.Height));
                    }
                }
                s_avail_truct.Width = Math.Max(s_avail_truct.Width, s_row.Width);
                s_avail_truct.Height += s_row.Height;
            }

            return s_avail_truct;
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            double d_maxHeight = 0.0;
            double d_maxWidth = 0.0;
            for (int i_r = 0; i_r < RowDefinitions.Count; i_r++)
            {
                // Flattens the row's cells in column order, skipping empty cells, so children sit
                // left to right by column and then in Children order.
                var ls_els_in_collumn = arr_dc[i_r].NotNull().SelectMany(h=>h).NotNull();
                Size s_row = new Size(0, ls_els_in_collumn.MaxOrDefault(h => h.DesiredSize.Height));
                // A row whose tallest child has zero height is skipped, and its children are not
                // arranged.
                if (s_row.Height > 0)
                {
                    foreach (UIElement el_ in ls_els_in_collumn)
                    {
                        el_.Arrange(new Rect(s_row.Width, d_maxHeight, el_.DesiredSize.Width, s_row.Height));
                        s_row.Width += el_.DesiredSize.Width;
                    }
                    d_maxHeight += s_row.Height;
                    d_maxWidth = Math.Max(d_maxWidth, s_row.Width);
                }
            }

            // The returned size comes from the children, not from arrangeSize.
            return new Size(d_maxWidth, d_maxHeight);
        }
    }
}
