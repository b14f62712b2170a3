/*
 * Holds a width and height with two optional values. HasArea requires both sides to be strictly
 * positive, so 5 by 0 has none.
 */
namespace Placeholders
{
	public class Size2D
	{
		public double Width;

		public double Height;

		public double? OptionalX;

		public double? OptionalY;

		public double DoubleHeight
		{
			get { return 2.0 * Height; }
		}

		public bool HasOptionalX
		{
			get { return OptionalX.HasValue; }
		}

		public bool HasArea
		{
			get
			{
				if (Width > 0.0)
				{
					return Height > 0.0;
				}
				return false;
			}
		}
    }
}
