namespace Common
{
    public static class SizeExtensions
    {
        public static System.Windows.Size ToSystemWindowsSize(this System.Drawing.Size size)
        {
            return new System.Windows.Size(size.Width, size.Height);
        }
    }
}
