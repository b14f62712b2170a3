using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Calls a handler when the pointer has left an element and stayed away for the system hover
    /// time, so crossing a gap between a popup and its parent does not count as leaving.
    /// </summary>
    public static class MouseLeaveDelayed
    {
        public static void AddMouseLeaveDelayedHandler(UIElement element, MouseEventHandler handler)
        {
            var timer = new DispatcherTimer { Interval = SystemParameters.MouseHoverTime };
            MouseEventArgs leaveArgs = null;
            timer.Tick += (s, _) =>
            {
                timer.Stop();
                if (!element.IsMouseOver)
                    handler(element, leaveArgs);
            };
            element.MouseLeave += (s, e) =>
            {
                leaveArgs = e;
                timer.Start();
            };
            element.MouseEnter += (s, e) => timer.Stop();
        }
    }
}
