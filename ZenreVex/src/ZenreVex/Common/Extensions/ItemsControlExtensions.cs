/*
 * Scrolls an ItemsControl so that a given item sits in the middle of its viewport.
 * ScrollToCenterOfView first tries BringItemIntoCenter at once. If that fails, a ListView is asked
 * to scroll the item into view so its container gets created, and one more centering attempt is
 * queued at Loaded priority. BringItemIntoCenter finds the ScrollContentPresenter above the item's
 * container and picks the IScrollInfo that really scrolls. It then works out the item's centre in
 * scroll coordinates and clamps it with CenterInViewport.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;

namespace ZenreVex.Common.Extensions
{
    public static class ItemsControlExtensions
    {
        #region 

        public static void ScrollToCenterOfView(this ItemsControl itemsControl, object item)
        {
            // Scroll immediately if possible
            if (!itemsControl.BringItemIntoCenter(item))
            {
                // Otherwise wait until everything is loaded, then scroll
                if (itemsControl is ListView)
                    ((ListView)itemsControl).ScrollIntoView(item);

                // The queued attempt runs after layout; its result is ignored, so if the container
                // still does not exist the item simply stays where ScrollIntoView put it.
                itemsControl.Dispatcher.BeginInvoke(
                DispatcherPriority.Loaded, new System.Action(() =>
                {
                    BringItemIntoCenter(itemsControl, item);
                }));
            }
        }

        /// <summary>
        /// Scrolls the specified item into view and brings it into the center.
        /// </summary>
        static bool BringItemIntoCenter(this ItemsControl control, object item)
        {
            // A null container means the item has no generated container yet, for example a
            // virtualized item off screen.
            UIElement container = control.ItemContainerGenerator.ContainerFromItem(item) as UIElement;
            if (container == null)
                return false;

            // Find the ScrollContentPresenter to determine the scroll axis
            ScrollContentPresenter presenter = null;
            // Walks up the visual tree from the container towards the control and stops at the
            // first ScrollContentPresenter.
            for (Visual vis = container; vis != null && vis != control; vis = VisualTreeHelper.GetParent(vis) as Visual)
                if ((presenter = vis as ScrollContentPresenter) != null)
                    break;
            if (presenter == null)
                return false;

            // Find the IScrollInfo implementation (either the presenter or its content)
            var si = presenter.CanContentScroll ?
                     presenter.Content as IScrollInfo ?? GetVisualChild(presenter.Content as ItemsPresenter) as IScrollInfo ?? presenter :
                     presenter as IScrollInfo;

            // Check if we can skip the custom scrolling
            Size size = container.RenderSize;
            // The container's centre, expressed in the coordinates of the element that does the
            // scrolling.
            Point p = container.TransformToAncestor((Visual)si).Transform
                (new Point(size.Width / 2, size.Height / 2));

            // Adding the current offsets turns a position within the viewport into a position
            // within the whole extent.
            p.Y += si.VerticalOffset;
            p.X += si.HorizontalOffset;

            // VirtualizingStackPanel has bugs in ScrollVisible and IScrollInfo.*Offset/Extent/Viewport/CanScroll
            // do our own calcualtions
            if (si is StackPanel || si is VirtualizingStackPanel)
            {
                // A stack panel is only picked when content scrolling is on, and then offsets
                // count items rather than pixels, so the centre is index + 0.5; for example the
                // item at index 10 gives 10.5.
                double item_index = control.ItemContainerGenerator.IndexFromContainer(container) + 0.5;
                if (((si is StackPanel) ? ((StackPanel)si).Orientation : ((VirtualizingStackPanel)si).Orientation) == Orientation.Horizontal)
                    p.X = item_index;
                else
                    p.Y = item_index;
            }

            if (si.CanVerticallyScroll)
                si.SetVerticalOffset(CenterInViewport(p.Y, si.ViewportHeight, si.ExtentHeight));

            if (si.CanHorizontallyScroll)
                si.SetHorizontalOffset(CenterInViewport(p.X, si.ViewportWidth, si.ExtentWidth));

            return true;
        }

        static double CenterInViewport(double pos, double viewport, double extent)
        {
            // Subtracts half the viewport and clamps to the range 0 to extent − viewport. Example:
            // pos 10.5, viewport 6, extent 100 gives 7.5. With pos 98 instead, 95 is capped to 94.
            return System.Math.Min(extent - viewport, System.Math.Max(0.0, pos - (viewport / 2)));
        }
        #endregion

        /// <summary>
        /// Returns the first visual child, or null. It is used to reach the panel that hosts the
        /// items inside an ItemsPresenter.
        /// </summary>
        private static DependencyObject GetVisualChild(Visual v)
        {
            if (v == null)
                return null;

            if (VisualTreeHelper.GetChildrenCount(v) == 0)
                return null;

            return VisualTreeHelper.GetChild(v, 0);
        }
    }
}
