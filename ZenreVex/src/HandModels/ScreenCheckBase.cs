using System.Drawing;
using System.Linq;
using Common;

namespace HandModels
{
	/// <summary>
	/// True when every pixel of the area has exactly the expected colour.
	/// </summary>
	public class ScreenCheckBase : CheckBase, IScreenCheck
	{
		public Color Color;

		public ScreenCheckBase(RelativeRect area)
		{
			Area = area;
		}

		public ScreenCheckBase(RelativeRect area, string color) : this(area)
		{
			Color = ColorHelper.ToSystemDrawingColor(color);
		}

		/// <summary>
		/// One pixel at (x, y) of a screen of the base size.
		/// </summary>
		public ScreenCheckBase(int x, int y, Size baseSize, Color color) : this(RelativeRect.FromPixels(x, y, 1, 1, baseSize))
		{
			Color = color;
		}

		public override bool Matches(Bitmap bitmap)
		{
			return Area.ToSeat(bitmap.Size).EnumerateBitmap(bitmap, 1, 1).All(p => p.Color.ToArgb() == Color.ToArgb());
		}

		public bool IfContains(Bitmap screen_original_bitmap)
		{
			return Matches(screen_original_bitmap);
		}
	}
}
