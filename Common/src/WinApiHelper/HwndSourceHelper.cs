using System;
using System.Windows.Interop;
using System.Windows.Media;

namespace Common.WinApiHelper
{
    public static class HwndSourceHelper
    {
        private const int WS_POPUP = unchecked((int)0x80000000);
        private const int WS_VISIBLE = 0x10000000;
        private const int WS_EX_TOOLWINDOW = 0x00000080;
        private const int WS_EX_NOACTIVATE = 0x08000000;

        /// <summary>
        /// Shows the visual in a borderless, transparent popup window owned by parentHwnd, so it stays
        /// above that window and hides with it. Returns null when the window can't be created.
        /// </summary>
        public static HwndSource CreateHwndSource(int x, int y, int width, int height, IntPtr parentHwnd, Visual rootVisual, out bool isParentMinimized)
        {
            isParentMinimized = SafeNativeMethods.IsIconic(parentHwnd);
            try
            {
                var parameters = new HwndSourceParameters("HudBase", width, height)
                {
                    PositionX = x,
                    PositionY = y,
                    ParentWindow = parentHwnd,
                    WindowStyle = WS_POPUP | WS_VISIBLE,
                    ExtendedWindowStyle = WS_EX_TOOLWINDOW | WS_EX_NOACTIVATE,
                    UsesPerPixelOpacity = true
                };
                return new HwndSource(parameters) { RootVisual = rootVisual };
            }
            catch (Exception ex)
            {
                Logger.Main.LogException("in HwndSourceHelper.CreateHwndSource", ex);
                return null;
            }
        }
    }
}
