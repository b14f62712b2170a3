/*
 * A mutable integer width and height pair.
 */
namespace ZenreVex.Common
{
    public class IntSize
    {
        public int Width;
        public int Height;

        public IntSize(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }
}
