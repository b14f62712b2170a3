namespace ZenreVex.Common
{
    /// <summary>
    /// Win32 RECT, as held by <see cref="WINDOWPLACEMENT"/>.
    /// </summary>
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }
}
