/*
 * Holds one pixel's coordinates and color, read either from a GDI+ Bitmap or from a FastBitmap
 * through two factory methods that differ only in the source type; the pixel filters test these
 * samples.
 */
using drawing = System.Drawing;

// ReSharper disable once CheckNamespace
namespace HandModels
{
	public struct PixelSample
	{
		public static PixelSample FromBitmap(int x, int y, drawing::Bitmap bitmap)
		{
			var sample = new PixelSample();
			sample.X = x;
			sample.Y = y;
			// Bitmap.GetPixel throws when x or y lies outside the bitmap, so callers must pass
			// coordinates inside it.
			sample.Color = bitmap.GetPixel(x, y);
			return sample;
		}

		public static PixelSample FromBitmap(int x, int y, Common.Entities.FastBitmap bitmap)
		{
			var sample = new PixelSample();
			sample.X = x;
			sample.Y = y;
			sample.Color = bitmap.GetPixel(x, y);
			return sample;
		}

		public int X;
		public int Y;
		public drawing::Color Color;
	}
}
