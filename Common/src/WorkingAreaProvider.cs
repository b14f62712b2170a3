using System.Windows;
using Common.WinApiHelper;

namespace Common
{
    /// <summary>The working area of the monitors, in device-independent units as WPF windows use them.</summary>
    public static class WorkingAreaProvider
    {
        /// <summary>
        /// The working area of the monitor under the mouse; the primary screen's working area when
        /// Windows gives no monitor information.
        /// </summary>
        public static Rect GetMonitorAreaUnderMouse()
        {
            var area = SafeNativeMethods.GetMonitorWorkingAreaInPixels(SafeNativeMethods.GetCursorPositionInPixels());
            if (area == null)
                return SystemParameters.WorkArea;

            var scale = SafeNativeMethods.GetDesktopScalingFactor();
            var pixels = area.Value;
            return new Rect(pixels.X / scale, pixels.Y / scale, pixels.Width / scale, pixels.Height / scale);
        }

        /// <summary>The mouse position on the screen in device-independent units.</summary>
        public static Point GetMousePosition()
        {
            var pixels = SafeNativeMethods.GetCursorPositionInPixels();
            var scale = SafeNativeMethods.GetDesktopScalingFactor();
            return new Point(pixels.X / scale, pixels.Y / scale);
        }
    }
}
