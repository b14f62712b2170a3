using System;
using System.Runtime.InteropServices;
using System.Windows;
using Common.WinApiHelper;

namespace ZenreVex.Hud.Controls
{
    /// <summary>
    /// Gives a table window a client area of the wanted size by resizing the window that holds it
    /// (the emulator's frame around the poker client), keeping the frame's extra width and height.
    /// A window without a parent is resized itself.
    /// </summary>
    public class SetClientAreaSizeByParent
    {
        [DllImport("user32.dll")]
        private static extern IntPtr GetParent(IntPtr hWnd);

        public bool SetClientAreaSize(IntPtr windowHandle, Size size)
        {
            Rect? clientArea = SafeNativeMethods.GetClientArea(windowHandle);
            if (clientArea == null)
                return false;

            IntPtr parent = GetParent(windowHandle);
            IntPtr target = parent == IntPtr.Zero ? windowHandle : parent;
            Rect? targetArea = SafeNativeMethods.GetWindowAreaInPixels(target);
            if (targetArea == null)
                return false;

            double width = targetArea.Value.Width + size.Width - clientArea.Value.Width;
            double height = targetArea.Value.Height + size.Height - clientArea.Value.Height;
            return SafeNativeMethods.MoveWindow(target, (int)targetArea.Value.X, (int)targetArea.Value.Y, (int)Math.Round(width), (int)Math.Round(height), true);
        }
    }
}
