/*
 * Places every child over the whole panel area, like a grid with a single cell. Measuring reports
 * the largest width and the largest height among the children, so children of 100x20 and 40x60
 * give 100x60; arranging gives each child the full final rectangle.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    public class SimpleGrid: Panel
    {
        protected override Size MeasureOverride(Size availableSize)
        {
            var size = new Size();
            foreach (UIElement child in InternalChildren)
            {
                child.Measure(availableSize);
                size.Height = Math.Max(child.DesiredSize.Height, size.Height);
                size.Width = Math.Max(child.DesiredSize.Width, size.Width);
            }
            return size;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (UIElement child in InternalChildren)
                child.Arrange(new Rect(finalSize));
            return finalSize;
        }
    }
}
