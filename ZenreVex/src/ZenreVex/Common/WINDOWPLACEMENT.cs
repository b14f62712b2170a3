/*
 * Managed mirror of the Win32 WINDOWPLACEMENT structure, holding flags, show state, minimized and
 * maximized points and the restored rectangle.
 */
namespace ZenreVex.Common
{
    public struct WINDOWPLACEMENT
    {
        /// <summary>
        /// Field order follows the native structure, and C# structs default to sequential layout,
        /// so reordering fields would break marshaling.
        /// </summary>
        public int length;
        public int flags;
        public int showCmd;
        public POINT minPosition;
        public POINT maxPosition;
        public RECT normalPosition;
    }
}
