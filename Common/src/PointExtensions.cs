using System;
using System.Windows;

namespace Common
{
    public static class PointExtensions
    {
        public static double DistanceTo(this Point point, Point other)
        {
            var dx = point.X - other.X;
            var dy = point.Y - other.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>The point relative to the size (e.g. a pixel position as a share of the table size).</summary>
        public static Point Divide(this Point point, Size size)
        {
            return new Point(point.X / size.Width, point.Y / size.Height);
        }

        /// <summary>The point with X and Y multiplied by the factors (e.g. a relative position back to pixels).</summary>
        public static Point Scale(this Point point, double scaleX, double scaleY)
        {
            return new Point(point.X * scaleX, point.Y * scaleY);
        }

        public static Point Shift(this Point point, double dx, double dy)
        {
            return new Point(point.X + dx, point.Y + dy);
        }

        /// <summary>The point moved by the delta's X and Y.</summary>
        public static Point Shift(this Point point, Point delta)
        {
            return new Point(point.X + delta.X, point.Y + delta.Y);
        }
    }
}
