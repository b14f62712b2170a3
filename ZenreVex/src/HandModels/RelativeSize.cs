/*
 * A width and height in doubles, holding either fractions of a base size or pixel sizes after
 * scaling. FromPixels divides by the base size and Scale multiplies back. So 54x96 against 540x960
 * gives 0.1x0.1, which Scale(1080, 1920) turns into 108x192 for ToSize to round to integers.
 */
using Common;
using System.Drawing;

namespace HandModels
{
    public struct RelativeSize
    {
        public double Width;

        public double Height;

        public RelativeSize(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public RelativeSize Scale(Size size)
        {
            return Scale(size.Width, size.Height);
        }

        public RelativeSize Scale(int width, int height)
        {
            return new RelativeSize(Width * width, Height * height);
        }

        public Size ToSize()
        {
            return new Size((int)DoubleExtensions.Rounded(Width, 0), (int)DoubleExtensions.Rounded(Height, 0));
        }

        public static RelativeSize FromPixels(int width, int height, Size baseSize)
        {
            return new RelativeSize((double)width / (double)baseSize.Width, (double)height / (double)baseSize.Height);
        }
    }
}
