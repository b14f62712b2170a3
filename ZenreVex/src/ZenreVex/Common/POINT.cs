namespace ZenreVex.Common
{
    /// <summary>
    /// Win32 POINT, as held by <see cref="WINDOWPLACEMENT"/>.
    /// </summary>
    public struct POINT
    {
        public int X;
        public int Y;
    }
}
