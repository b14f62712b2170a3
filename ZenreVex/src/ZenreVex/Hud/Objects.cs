/*
 * RelativePoint stores a HUD position or shift as fractions of the table area. ToRelativePoint and
 * ToAbsolute convert between those fractions and pixels for a given area size.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using Common;
using ProtoBuf;

namespace ZenreVex.Hud
{
    /// <summary>
    /// Delta in HUD relative position shift by user
    /// </summary>
    [ProtoContract]
    public struct RelativePoint
    {
        [ProtoMember(1)]
        public Point Value { get; }

        public RelativePoint(double x, double y)
            => Value = new Point(x, y);

        public RelativePoint(Point value)
            => Value = value;

        public RelativePoint Shift(RelativePoint other)
        {
            return new RelativePoint(Value.Shift(other.Value));
        }

        /// <summary>
        /// Scales each fraction by the area. For example, (0.25, 0.5) on an 800x600 area gives
        /// (200, 300).
        /// </summary>
        public Point ToAbsolute(Size size)
            => new Point(size.Width * Value.X, size.Height * Value.Y);
    }

    /// <summary>
    /// Converts point in absolute coordinates to RelativePosition
    /// </summary>
    public static class RelativePointExtensions
    {
        public static RelativePoint ToRelativePoint(this Point point, Size size)
        {
            // Inverse of ToAbsolute. A zero width or height yields infinity or NaN from the double
            // division.
            return new RelativePoint(point.X / size.Width, point.Y / size.Height);
        }
    }

}
