/*
 * Stores a rectangle as fractions of a base screen size so that one layout can be applied to any
 * window size. FromPixels divides pixel values by the base size, Scale multiplies them back, and
 * ToSeat hands the rectangle to Region together with a concrete size. Translate moves by pixels
 * measured against a base size, while Shift moves by fractions.
 */
using Common;
using graphics = System.Drawing;

// ReSharper disable once CheckNamespace
namespace HandModels
{
	public struct RelativeRect
	{
		public static RelativeRect FromPixels(int x, int y, int width, int height, graphics::Size baseSize)
		{
			return FromPixels(x, y, width, height, new graphics::Point(0, 0), baseSize);
		}

		/// <summary>
		/// Position is taken relative to origin before dividing; for example, x = 211 with origin 0
		/// on a 720-wide base gives X = 211 / 720 ≈ 0.293. Width and height ignore origin. A zero
		/// base dimension gives infinity or NaN rather than an exception, because the division is
		/// done in double.
		/// </summary>
		public static RelativeRect FromPixels(int x, int y, int width, int height, graphics::Point origin, graphics::Size baseSize)
		{
			return new RelativeRect(
				((double) x - (double) origin.X) / baseSize.Width,
				((double) y - (double) origin.Y) / baseSize.Height,
				(double) width / (double) baseSize.Width,
				(double) height / (double) baseSize.Height);
		}

		public RelativeRect(double x, double y, double width, double height)
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}

		public RelativeRect Scale(graphics::Size size)
		{
			return Scale(size.Width, size.Height);
		}

		public RelativeRect Scale(int width, int height)
		{
			return new RelativeRect(
				X * width,
				Y * height,
				Width * width,
				Height * height);
		}

		public graphics::Size AbsoluteSize()
		{
			return new graphics::Size((int) Width.Rounded(0), (int) Height.Rounded(0));
		}

		/// <summary>
		/// Only the position moves; for example, x = 669 on a 720-wide base adds about 0.929 to X.
		/// </summary>
		public RelativeRect Translate(int x, int y, graphics::Size baseSize)
		{
			return new RelativeRect(
				X + ((double) x / (double) baseSize.Width),
				Y + ((double) y / (double) baseSize.Height),
				Width,
				Height);
		}

		/// <summary>
		/// Unlike the other methods, Shift changes the struct it is called on and then returns a
		/// copy of it.
		/// </summary>
		public RelativeRect Shift(double dx, double dy)
		{
			X += dx;
			Y += dy;
			return this;
		}

		public Region ToSeat(int width, int height)
		{
			return new Region(this, new graphics::Size(width, height));
		}

		public Region ToSeat(graphics::Size size)
		{
			return new Region(this, size);
		}
		public double X;
		public double Y;
		public double Width;
		public double Height;
	}
}
