/*
 * Logical root that puts one content element inside a borderless, transparent window that sizes to
 * its content. GetRootView creates the window and turns on mouse dragging, monitor fitting, and
 * closing on left or right click. AddChild makes the single child the window content, with a
 * margin and a drop shadow.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using Common;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Добавляем RootView в качестве контента к Окну
    /// </summary>
    public class PopupWindowLogical : FrameworkElementLogical
    {
        /// <summary>
        /// Read in GetRootView, so it only takes effect if changed before that call.
        /// </summary>
        public bool PinOnMoved = true;
        public PopupWindowLogical(FrameworkElementLogical content)
        {
            AddLogicalChild(content);
        }
        
        public override FrameworkElement GetRootView()
        {
            var window = new Window
            {
                AllowsTransparency = true,
                WindowStyle = WindowStyle.None,
                Background = Brushes.Transparent,
                SizeToContent = SizeToContent.WidthAndHeight,
                SnapsToDevicePixels = true
            };

            MovingHelper.SetEnabled(window, true);
            MovingHelper.SetMoveByLeftMouse(window, true);
            MovingHelper.SetContainerType(window, MovingHelper.ContainerTypes.Points);
            WindowPositionHelper.SetAdjustPositionToFitMonitor(window, true);

            if (PinOnMoved)
            {
                // After any drag the window is marked pinned.
                MovingHelper.AddMovedHandler(window, (s, args) => PinableWindowHelper.SetIsPinned(window, true));
            }

            window.ToMoveByRightMouse(true);
            window.ToCloseOnRightClick(true);
            window.ToCloseOnLeftClick(true);
            return window;
        }

        public override void AddChild(FrameworkElement rootView, FrameworkElement child)
        {
            // The window sizes to its content, margin included, so the 20-unit margin leaves room
            // inside the transparent window for the shadow drawn below.
            child.Margin = new Thickness(20);
            (rootView as Window).Content = child;
            child.VerticalAlignment = VerticalAlignment.Top;
            child.HorizontalAlignment = HorizontalAlignment.Left;
            // Direction 270 casts the shadow straight down, offset by 4 and blurred by 15.
            child.Effect = new DropShadowEffect
            {
                Color = (Color)ColorConverter.ConvertFromString("#7F000000"),
                Direction = 270,
                BlurRadius = 15,
                ShadowDepth = 4
            };
        }
    }
}
