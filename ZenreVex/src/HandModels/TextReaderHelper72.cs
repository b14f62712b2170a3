using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using Common.Entities;

namespace HandModels
{
	/// <summary>
	/// Reads the light text of a table screen (stacks, pot, card ranks) inside one rectangle. The
	/// text is cut into glyphs at empty columns, and each glyph is compared with the glyph images
	/// in Ocr\72 beside the program (one image a glyph, named after it: 0.png … 9.png, A.png,
	/// K.png, dot.png …). No glyph images or a glyph that matches none reads as no text.
	/// </summary>
	public static class TextReaderHelper72
	{
		private const int GridWidth = 8;
		private const int GridHeight = 12;
		private const int Brightness = 150;
		private const double MaxDistance = 0.2;

		private static readonly Lazy<Dictionary<string, bool[]>> glyphs = new Lazy<Dictionary<string, bool[]>>(LoadGlyphs);

		public static string GlyphsDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Ocr", "72");

		public static bool TryReadText(Bitmap bitmap, Rectangle area, out string text)
		{
			text = null;
			area.Intersect(new Rectangle(Point.Empty, bitmap.Size));
			if (area.Width == 0 || area.Height == 0 || glyphs.Value.Count == 0)
			{
				return false;
			}

			bool[,] ink = new bool[area.Width, area.Height];
			using (var fast = new FastBitmap(bitmap))
			{
				fast.Lock();
				for (int x = 0; x < area.Width; x++)
				{
					for (int y = 0; y < area.Height; y++)
					{
						Color c = fast.GetPixel(area.X + x, area.Y + y);
						ink[x, y] = (c.R + c.G + c.B) / 3 >= Brightness;
					}
				}
				fast.Unlock();
			}

			string result = "";
			int start = -1;
			for (int x = 0; x <= area.Width; x++)
			{
				bool hasInk = x < area.Width && Enumerable.Range(0, area.Height).Any(y => ink[x, y]);
				if (hasInk && start < 0)
				{
					start = x;
				}
				else if (!hasInk && start >= 0)
				{
					string glyph = MatchGlyph(ToGrid(ink, start, x, area.Height));
					if (glyph == null)
					{
						return false;
					}
					result += glyph;
					start = -1;
				}
			}

			text = result;
			return result.Length > 0;
		}

		/// <summary>
		/// Group separators are dropped: "12,500" reads 12500.
		/// </summary>
		public static bool TryReadText(Bitmap bitmap, Rectangle area, out long value)
		{
			value = 0;
			return TryReadText(bitmap, area, out string text) && long.TryParse(text.Replace(",", "").Replace(".", ""), NumberStyles.None, CultureInfo.InvariantCulture, out value);
		}

		private static string MatchGlyph(bool[] grid)
		{
			var best = glyphs.Value.Select(g => new { g.Key, Distance = g.Value.Where((v, i) => v != grid[i]).Count() / (double)grid.Length })
				.OrderBy(g => g.Distance).First();
			return best.Distance <= MaxDistance ? best.Key : null;
		}

		private static bool[] ToGrid(bool[,] ink, int left, int right, int height)
		{
			int top = Enumerable.Range(0, height).First(y => Enumerable.Range(left, right - left).Any(x => ink[x, y]));
			int bottom = Enumerable.Range(0, height).Last(y => Enumerable.Range(left, right - left).Any(x => ink[x, y])) + 1;
			var grid = new bool[GridWidth * GridHeight];
			for (int gx = 0; gx < GridWidth; gx++)
			{
				for (int gy = 0; gy < GridHeight; gy++)
				{
					grid[gy * GridWidth + gx] = ink[left + gx * (right - left) / GridWidth, top + gy * (bottom - top) / GridHeight];
				}
			}
			return grid;
		}

		private static Dictionary<string, bool[]> LoadGlyphs()
		{
			var result = new Dictionary<string, bool[]>();
			if (!Directory.Exists(GlyphsDir))
			{
				return result;
			}
			foreach (string file in Directory.GetFiles(GlyphsDir, "*.png"))
			{
				using (var image = new Bitmap(file))
				{
					bool[,] ink = new bool[image.Width, image.Height];
					for (int x = 0; x < image.Width; x++)
					{
						for (int y = 0; y < image.Height; y++)
						{
							Color c = image.GetPixel(x, y);
							ink[x, y] = (c.R + c.G + c.B) / 3 >= Brightness;
						}
					}
					string name = Path.GetFileNameWithoutExtension(file);
					result[name == "dot" ? "." : name == "comma" ? "," : name] = ToGrid(ink, 0, image.Width, image.Height);
				}
			}
			return result;
		}
	}
}
