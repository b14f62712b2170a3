/*
 * Panel that lays out only the child named PART_CenterView, sizing itself to that child's desired
 * size and centring it in whatever space it is given. Other children are neither measured nor
 * arranged by this code.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZenreVex.Common.Extensions;

namespace CalsaLia
{
    public class MainWindowPanel : Panel
    {
        /// <summary>
        /// Looked up by name on each access, so every layout pass finds the current child.
        /// </summary>
        private FrameworkElement _centerView => InternalChildren.FirstFrameworkElementOrDefault(x => x.Name == "PART_CenterView");

        protected override Size MeasureOverride(Size availableSize)
        {
            _centerView.Measure(new Size(availableSize.Width, availableSize.Height));
            var result = new Size(_centerView.DesiredSize.Width, _centerView.DesiredSize.Height);

            return result;
        }
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Example: finalSize 800x600 and desired 400x300 give the rect (200, 150, 400, 300).
            // If the child is wider than the space, x clamps to 0 and width to finalSize.Width.
            var x = Math.Max((finalSize.Width - _centerView.DesiredSize.Width) / 2, 0);
            var y = Math.Max((finalSize.Height - _centerView.DesiredSize.Height) / 2, 0);
            var width = Math.Min(_centerView.DesiredSize.Width, finalSize.Width - x);
            var height = Math.Min(_centerView.DesiredSize.Height, finalSize.Height - y);
            var rect = new Rect(x, y, width, height);

            _centerView.Arrange(rect);

            return base.ArrangeOverride(finalSize);
        }
    }
}
