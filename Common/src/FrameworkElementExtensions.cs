using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Common
{
    /// <summary>
    /// Builder-style setters for elements made in code: each sets one thing and returns the
    /// element, so they chain (new TextBlock().AlignLeftCenter().WithMargin(left: 4)).
    /// </summary>
    public static class FrameworkElementExtensions
    {
        public static T WithMargin<T>(this T element, double left = 0, double top = 0, double right = 0, double bottom = 0) where T : FrameworkElement
        {
            element.Margin = new Thickness(left, top, right, bottom);
            return element;
        }

        public static T WithMargin<T>(this T element, Thickness margin) where T : FrameworkElement
        {
            element.Margin = margin;
            return element;
        }

        /// <summary>Moves the element by changing the left and top of its margin.</summary>
        public static T ShiftMargin<T>(this T element, double dx, double dy) where T : FrameworkElement
        {
            element.Margin = element.Margin.Shift(dx, dy);
            return element;
        }

        public static T ShiftMargin<T>(this T element, Point delta) where T : FrameworkElement
        {
            return element.ShiftMargin(delta.X, delta.Y);
        }

        public static T WithPadding<T>(this T border, double padding) where T : Border
        {
            border.Padding = new Thickness(padding);
            return border;
        }

        public static T WithMaxHeight<T>(this T element, double maxHeight) where T : FrameworkElement
        {
            element.MaxHeight = maxHeight;
            return element;
        }

        public static T WithToolTip<T>(this T element, object toolTip) where T : FrameworkElement
        {
            element.ToolTip = toolTip;
            return element;
        }

        public static T WithDock<T>(this T element, Dock dock) where T : UIElement
        {
            DockPanel.SetDock(element, dock);
            return element;
        }

        public static T WithGridPosition<T>(this T element, int column = 0, int row = 0) where T : UIElement
        {
            Grid.SetColumn(element, column);
            Grid.SetRow(element, row);
            return element;
        }

        /// <summary>Adds the children to the panel in the given order.</summary>
        public static T WithChildren<T>(this T panel, params UIElement[] children) where T : Panel
        {
            foreach (var child in children)
                panel.Children.Add(child);
            return panel;
        }

        /// <summary>Adds the element to the panel and returns the element.</summary>
        public static T AddTo<T>(this T element, Panel parent) where T : UIElement
        {
            parent.Children.Add(element);
            return element;
        }

        public static WrapPanel PackedIntoWrapPanel(this UIElement element)
        {
            var panel = new WrapPanel();
            panel.Children.Add(element);
            return panel;
        }

        public static T CollapsedIf<T>(this T element, bool condition) where T : UIElement
        {
            if (condition)
                element.Visibility = Visibility.Collapsed;
            return element;
        }

        /// <summary>Collapses the element the given number of milliseconds after it is loaded.</summary>
        public static T HideAfterLoaded<T>(this T element, int milliseconds) where T : FrameworkElement
        {
            element.Loaded += (s, e) =>
            {
                var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(milliseconds) };
                timer.Tick += (s1, e1) =>
                {
                    timer.Stop();
                    element.Visibility = Visibility.Collapsed;
                };
                timer.Start();
            };
            return element;
        }

        public static T AlignLeftCenter<T>(this T element) where T : FrameworkElement => element.Align(HorizontalAlignment.Left, VerticalAlignment.Center);

        public static T AlignRightCenter<T>(this T element) where T : FrameworkElement => element.Align(HorizontalAlignment.Right, VerticalAlignment.Center);

        public static T AlignToCenter<T>(this T element) where T : FrameworkElement => element.Align(HorizontalAlignment.Center, VerticalAlignment.Center);

        public static T AlignToStretchCenter<T>(this T element) where T : FrameworkElement => element.Align(HorizontalAlignment.Stretch, VerticalAlignment.Center);

        public static T AlignTopLeft<T>(this T element) where T : FrameworkElement => element.Align(HorizontalAlignment.Left, VerticalAlignment.Top);

        public static T AlignLeftBottom<T>(this T element) where T : FrameworkElement => element.Align(HorizontalAlignment.Left, VerticalAlignment.Bottom);

        public static T AlignRightTop<T>(this T element) where T : FrameworkElement => element.Align(HorizontalAlignment.Right, VerticalAlignment.Top);

        /// <summary>Left alignment only; the vertical alignment stays.</summary>
        public static T AlignToLeft<T>(this T element) where T : FrameworkElement
        {
            element.HorizontalAlignment = HorizontalAlignment.Left;
            return element;
        }

        private static T Align<T>(this T element, HorizontalAlignment horizontal, VerticalAlignment vertical) where T : FrameworkElement
        {
            element.HorizontalAlignment = horizontal;
            element.VerticalAlignment = vertical;
            return element;
        }
    }
}
