/*
 * Creates a native window through user32. The constructor registers a window class whose procedure
 * forwards to DefWindowProcW, then creates a window of that class under the given parent. The
 * managed delegate behind the procedure is held in a field for the object's lifetime. Dispose and
 * the finalizer share one path that destroys the window once and clears the handle, unless the
 * instance is marked external.
 */
using System.Runtime.InteropServices;
using System.Security;
using System;

namespace ZenreVex.Hud.Helpers
{
    public class CustomWindow:IDisposable
    {
        /// <summary>
        /// RegisterClassW fails with this code when the class name is already registered. The
        /// constructor accepts that case, so several instances can share one class name.
        /// </summary>
        private const int ERROR_CLASS_ALREADY_EXISTS = 1410;
        [Flags]
        public enum WindowStylesEx : uint
        {
            WS_EX_ACCEPTFILES = 0x00000010,
            WS_EX_APPWINDOW = 0x00040000,
            WS_EX_CLIENTEDGE = 0x00000200,
            WS_EX_COMPOSITED = 0x02000000,
            WS_EX_CONTEXTHELP = 0x00000400,
            WS_EX_CONTROLPARENT = 0x00010000,
            WS_EX_DLGMODALFRAME = 0x00000001,
            WS_EX_LAYERED = 0x00080000,
            WS_EX_LAYOUTRTL = 0x00400000,
            /// <summary>
            /// WS_EX_LEFT, WS_EX_LTRREADING and WS_EX_RIGHTSCROLLBAR are zero, so Enum.HasFlag with
            /// any of them is always true.
            /// </summary>
            WS_EX_LEFT = 0x00000000,
            WS_EX_LEFTSCROLLBAR = 0x00004000,
            WS_EX_LTRREADING = 0x00000000,
            WS_EX_MDICHILD = 0x00000040,
            WS_EX_NOACTIVATE = 0x08000000,
            WS_EX_NOINHERITLAYOUT = 0x00100000,
            WS_EX_NOPARENTNOTIFY = 0x00000004,
            WS_EX_OVERLAPPEDWINDOW = (WS_EX_WINDOWEDGE | WS_EX_CLIENTEDGE),
            WS_EX_PALETTEWINDOW = (WS_EX_WINDOWEDGE | WS_EX_TOOLWINDOW | WS_EX_TOPMOST),
            WS_EX_RIGHT = 0x00001000,
            WS_EX_RIGHTSCROLLBAR = 0x00000000,
            WS_EX_RTLREADING = 0x00002000,
            WS_EX_STATICEDGE = 0x00020000,
            WS_EX_TOOLWINDOW = 0x00000080,
            WS_EX_TOPMOST = 0x00000008,
            WS_EX_TRANSPARENT = 0x00000020,
            WS_EX_WINDOWEDGE = 0x00000100
        }
        /// <summary>
        /// Several members share a value, as Group and GroupAlias do, and Enum.ToString may give
        /// either name. PopupCaption is Popup2, Border and SysMenu ORed together (0x80000000 +
        /// 0x00800000 + 0x00080000). CaptionSysMenu is BorderDlgFrame plus SysMenu, ThickFrame,
        /// Group and TabStop, which gives 0x00CF0000.
        /// </summary>
        [Flags]
        private enum WindowStyle2 : uint
        {
            None = 0x00000000,
            Popup2 = 0x80000000,
            Child = 0x40000000,
            Minimize = 0x20000000,
            Visible = 0x10000000,
            Disabled = 0x08000000,
            ClipSiblings = 0x04000000,
            ClipChildren = 0x02000000,
            Maximize = 0x01000000,
            Border = 0x00800000,
            DlgFrame = 0x00400000,
            VScroll = 0x00200000,
            HScroll = 0x00100000,
            SysMenu = 0x00080000,
            ThickFrame = 0x00040000,
            Group = 0x00020000,
            TabStop = 0x00010000,
            GroupAlias = 0x00020000,
            TabStopAlias = 0x00010000,
            BorderDlgFrame = 0x00C00000,
            NoneAlias = 0x00000000,
            MinimizeAlias = 0x20000000,
            ThickFrameAlias = 0x00040000,
            CaptionSysMenu = 0x00CF0000,
            CaptionSysMenuAlias = 0x00CF0000,
            PopupCaption = 0x80880000,
            ChildAlias = 0x40000000,
            Bit0 = 0x00000001,
            Bit2 = 0x00000004,
            Bit3 = 0x00000008,
            Bit4 = 0x00000010,
            Bit5 = 0x00000020
        }
        IntPtr hWnd_;
        /// <summary>
        /// When true, Dispose leaves the window alone.
        /// </summary>
        readonly bool external_;
        /// <summary>
        /// GetFunctionPointerForDelegate does not root the delegate, so this field is what keeps it
        /// reachable.
        /// </summary>
        readonly NativeMethods.WindowProcDelegate wpfunc_; // keep from being GCed


        ~CustomWindow()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
            // SuppressFinalize stops the finalizer from running after an explicit Dispose.
            System.GC.SuppressFinalize(this);
        }
        private void Dispose(bool disposing)
        {
            if (!external_ && hWnd_ != IntPtr.Zero)
            {
                NativeMethods.DestroyWindow(hWnd_);
                // Clearing the handle makes later Dispose calls do nothing, whatever DestroyWindow
                // returned.
                hWnd_ = IntPtr.Zero;
            }
        }

        public CustomWindow(string class_name,string windowTitle,IntPtr parentHwnd)
        {
            // Null and empty class names are rejected before anything is registered.
            if (class_name == null) throw new System.Exception("class_name is null");
            if (class_name == string.Empty) throw new System.Exception("class_name is empty");
            
            wpfunc_ = new NativeMethods.WindowProcDelegate(CWndProc); 
            // Only the procedure, brush and class name are set; every other field keeps its zero
            // default.
            NativeMethods.WndClassEx wind_class = new NativeMethods.WndClassEx
            {
                WndProc =  Marshal.GetFunctionPointerForDelegate(wpfunc_),
                BackgroundBrush = (IntPtr)10,
                ClassName = class_name
            };
            ushort atom = NativeMethods.RegisterClassW(ref wind_class);

            // The error is read right after RegisterClassW, which sets it through SetLastError =
            // true, before any other call can overwrite it. It only matters when atom is 0.
            int last_win32_error = Marshal.GetLastWin32Error();
            if (atom == 0 && last_win32_error != ERROR_CLASS_ALREADY_EXISTS)
            {
                throw new System.Exception("Could not register window class");
            }

            // The window is 400 by 900 at (0, 0) under parentHwnd. If creation fails, the handle
            // is IntPtr.Zero and Dispose then has nothing to destroy.
            hWnd_ = NativeMethods.CreateWindowExW(
                134742144,
                class_name,
                windowTitle,
                2147483648,
                0, 0,
                400, 900,
                parentHwnd,
                IntPtr.Zero,
                IntPtr.Zero,
                IntPtr.Zero);
        }

        /// <summary>
        /// The procedure is static, so it holds no instance state, and every message gets default
        /// handling.
        /// </summary>
        static IntPtr CWndProc(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam)
        {
            return NativeMethods.DefWindowProcW(hWnd, msg, wParam, lParam);
        }

        // Suppressing managed code access for performance
        [SuppressUnmanagedCodeSecurity]
        internal static class NativeMethods
        {
            /// <summary>
            /// Sequential layout with Unicode strings fixes the native field order, so the fields
            /// must not be reordered.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
            internal struct WndClassEx
            {
                public uint Size;
                public IntPtr WndProc;
                public int ClsExtra;
                public int WndExtra;
                public IntPtr Instance;
                public IntPtr IconHandle;
                public IntPtr CursorHandle;
                public IntPtr BackgroundBrush;
                [MarshalAs(UnmanagedType.LPWStr)]
                public string MenuName;
                [MarshalAs(UnmanagedType.LPWStr)]
                public string ClassName;
            }

            /// <summary>
            /// The signature must match the native window procedure, because Windows calls it
            /// through the pointer stored in the class struct.
            /// </summary>
            internal delegate IntPtr WindowProcDelegate(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

            [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            internal static extern ushort RegisterClassW([In] ref WndClassEx lpWndClass);

            [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            internal static extern IntPtr CreateWindowExW(
                              UInt32 dwExStyle,
                              [MarshalAs(UnmanagedType.LPWStr)] string lpClassName,
                              [MarshalAs(UnmanagedType.LPWStr)] string lpWindowName,
                              UInt32 dwStyle,
                              int x,
                              int y,
                              int nWidth,
                              int nHeight,
                              IntPtr hWndParent,
                              IntPtr hMenu,
                              IntPtr hInstNot,
                              IntPtr lpParam);

            [DllImport("user32.dll", EntryPoint = "DefWindowProcW", SetLastError = true)]
            internal static extern IntPtr DefWindowProcW([In] IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

            [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            internal static extern bool DestroyWindow(IntPtr hWnd);
        }
    }
}
