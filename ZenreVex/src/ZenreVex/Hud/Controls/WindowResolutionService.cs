using System;
using System.Windows;
using Common.WinApiHelper;

namespace ZenreVex.Hud.Controls
{
    /// <summary>
    /// Reads and sets the client area size of one table window.
    /// </summary>
    public class WindowResolutionService
    {
        private readonly SetClientAreaSizeByParent sizeSetter;

        public IntPtr WindowHandle { get; }

        /// <summary>
        /// The user may pick a size; otherwise the size is only shown.
        /// </summary>
        public bool IsInteractive { get; }

        public WindowResolutionService(IntPtr windowHandle, bool isInteractive, SetClientAreaSizeByParent sizeSetter)
        {
            WindowHandle = windowHandle;
            IsInteractive = isInteractive;
            this.sizeSetter = sizeSetter;
        }

        public Size? GetClientAreaSize() => SafeNativeMethods.GetClientArea(WindowHandle)?.Size;

        public bool SetClientAreaSize(Size size) => sizeSetter.SetClientAreaSize(WindowHandle, size);
    }
}
