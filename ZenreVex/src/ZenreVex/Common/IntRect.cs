/*
 * An integer rectangle as position and size, with Right and Bottom computed on each read: X 10 and
 * Width 5 give Right 15.
 */
namespace ZenreVex.Common
{
    public struct IntRect
    {
        public int X { get;set; }
        public int Y { get;set; }
        public int Width { get;set; }
        public int Height { get;set; }
        public int Right => this.X + this.Width;
    
        public int Bottom => this.Y + this.Height;

        public IntRect(int x, int y, int width, int height)
        {
            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
        }        
    }
}
