using System;
using System.Drawing;

namespace ZenreVex.Extensions
{
	/// <summary>
	/// Colour classes used by the screen checks.
	/// </summary>
	public static class ColorExtensions
	{
		/// <summary>
		/// Every channel at least minValue.
		/// </summary>
		public static bool IsWhite(this Color color, int minValue)
		{
			return color.R >= minValue && color.G >= minValue && color.B >= minValue;
		}

		/// <summary>
		/// Every channel at most maxValue, and the channels differ by at most tolerance (no tint).
		/// </summary>
		public static bool IsBlack(this Color color, int maxValue, int tolerance)
		{
			int max = Math.Max(color.R, Math.Max(color.G, color.B));
			int min = Math.Min(color.R, Math.Min(color.G, color.B));
			return max <= maxValue && max - min <= tolerance;
		}

		/// <summary>
		/// Every channel at least minValue, and the channels differ by at most tolerance (no tint).
		/// </summary>
		public static bool IsGray(this Color color, int minValue, int tolerance)
		{
			int max = Math.Max(color.R, Math.Max(color.G, color.B));
			int min = Math.Min(color.R, Math.Min(color.G, color.B));
			return min >= minValue && max - min <= tolerance;
		}

		/// <summary>
		/// Red lies in minValue..maxValue and exceeds green and blue by at least margin.
		/// </summary>
		public static bool IsRed(this Color color, int minValue, int maxValue, int margin)
		{
			return IsDominant(color.R, color.G, color.B, minValue, maxValue, margin);
		}

		public static bool IsGreen(this Color color, int minValue, int maxValue, int margin)
		{
			return IsDominant(color.G, color.R, color.B, minValue, maxValue, margin);
		}

		public static bool IsBlue(this Color color, int minValue, int maxValue, int margin)
		{
			return IsDominant(color.B, color.R, color.G, minValue, maxValue, margin);
		}

		/// <summary>
		/// Every channel within tolerance of the other colour's.
		/// </summary>
		public static bool IsAlmostEqual(this Color color, Color other, int tolerance)
		{
			return Math.Abs(color.R - other.R) <= tolerance && Math.Abs(color.G - other.G) <= tolerance && Math.Abs(color.B - other.B) <= tolerance;
		}

		private static bool IsDominant(int value, int other1, int other2, int minValue, int maxValue, int margin)
		{
			return value >= minValue && value <= maxValue && value - other1 >= margin && value - other2 >= margin;
		}
	}
}
