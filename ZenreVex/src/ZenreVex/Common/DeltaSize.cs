/*
 * Carries four signed changes, to position and to size, that can be scaled together and tested
 * against a threshold.
 */
using System;

namespace ZenreVex.Common
{
    public class DeltaSize
    {
        public double X;
        public double Y;
        public double Width;
        public double Height;

        public DeltaSize(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public DeltaSize GetMultiplied(double multiplier)
        {
            return new DeltaSize(X * multiplier, Y * multiplier, Width * multiplier, Height * multiplier);
        }

        public override string ToString()
        {
            return $"{X},{Y}; {Width},{Height}";
        }

        /// <summary>
        /// True when any one component reaches delta in magnitude: (0, -3, 1, 0) with delta 3 is
        /// true through Y.
        /// </summary>
        public bool IsBiggerThan(double delta)
        {
            return Math.Abs(X) >= delta || Math.Abs(Y) >= delta || Math.Abs(Width) >= delta || Math.Abs(Height) >= delta;
        }
    }
}
