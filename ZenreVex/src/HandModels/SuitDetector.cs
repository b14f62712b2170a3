/*
 * Works out a card's suit from a screenshot. It first reads the color at the centre of the suit
 * area to narrow the candidates. Blue means diamonds and green means clubs, which suggests a
 * four-color deck. When a two-color deck is configured, red or black leaves two candidates. Those
 * are told apart by shape: it scans upward from the centre to find the top row of the symbol, then
 * counts the matching pixels in that row, where a narrow top means diamond or spade.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Entities;
using ZenreVex.Asia.Config;
using ZenreVex.Extensions;
using dalbeRel;
using drawing = System.Drawing;

// ReSharper disable once CheckNamespace
namespace HandModels
{
	public class SuitDetector
	{
		public static bool DetectSuit(drawing::Bitmap bitmap, RelativeRect area, out Suits suit)
		{
			suit = default(Suits);
			var region = area.ToSeat(bitmap.Size);
			var suits = GetPossibleSuits(bitmap.GetPixel(region.CenterX, region.CenterY)).ToList();
			if (suits.Count == 1)
			{
				suit = suits[0];
				return true;
			}
			if (suits.Count == 0)
			{
				return false;
			}
			// GetPossibleSuits yields at most two suits, so reaching this throw would need that
			// method to change.
			if (suits.Count != 2)
			{
				throw new InvalidOperationException($"Possible suits should be 2 but was {suits.Count}");
			}
			// The FastBitmap is locked before any pixel reads and is disposed by the using block
			// once the shape test returns.
			using (var fastBitmap = new FastBitmap(bitmap))
			{
				fastBitmap.Lock();
				if (suits[0].IsRedSuit())
				{
					return DetectRedSuit(fastBitmap, region, out suit);
				}
				return DetectBlackSuit(fastBitmap, region, out suit);
			}
		}

		private static bool DetectRedSuit(FastBitmap bitmap, Region region, out Suits suit)
		{
			suit = default(Suits);
			// Scans from the centre pixel across half the region width, so only the right half of
			// the symbol is examined, and it stops one row above the region's top.
			var top = FindTopEdge(bitmap, region.CenterX, region.CenterY, region.Width / 2, region.Y, color => color.IsRed(32, 200, 32));
			if (top == -1)
			{
				return false;
			}
			var count = CountPixels(bitmap, region.X, top, region.Width, 1, color => color.IsRed(32, 200, 32));
			// A top row with three or fewer red pixels counts as a diamond; anything wider counts
			// as a heart.
			suit = count <= 3 ? Suits.Diamonds : Suits.Hearts;
			return true;
		}

		private static bool DetectBlackSuit(FastBitmap bitmap, Region region, out Suits suit)
		{
			suit = default(Suits);
			var top = FindTopEdge(bitmap, region.CenterX, region.CenterY, region.Width / 2, region.Y, color => color.IsBlack(44, 5));
			if (top == -1)
			{
				return false;
			}
			var count = CountPixels(bitmap, region.X, top, region.Width, 1, color => color.IsBlack(44, 5));
			// For black symbols the cut is two pixels: two or fewer means spades, and more means
			// clubs.
			suit = count <= 2 ? Suits.Spades : Suits.Clubs;
			return true;
		}

		/// <summary>
		/// Order matters: blue and green are tested before red and black. With a two-color deck,
		/// red yields Diamonds then Hearts, and black yields Spades then Clubs. Only the first
		/// candidate's color decides which shape test runs. A color matching none of the tests
		/// yields nothing.
		/// </summary>
		private static IEnumerable<Suits> GetPossibleSuits(drawing::Color color)
		{
			if (color.IsBlue(32, 255, 32))
			{
				yield return Suits.Diamonds;
				yield break;
			}
			if (color.IsGreen(32, 255, 32))
			{
				yield return Suits.Clubs;
				yield break;
			}
			if (color.IsRed(32, 255, 32))
			{
				if (ConfigPokerMaster.IsTwoColorDeckSupported)
				{
					yield return Suits.Diamonds;
				}
				yield return Suits.Hearts;
			}
			else if (color.IsBlack(64, 5))
			{
				yield return Suits.Spades;
				if (ConfigPokerMaster.IsTwoColorDeckSupported)
				{
					yield return Suits.Clubs;
				}
			}
		}

		private static int FindTopEdge(FastBitmap bitmap, int x, int startY, int width, int stopY, Func<drawing::Color, bool> predicate)
		{
			// Walks upward from startY down to stopY - 1 inclusive. It returns the row just below
			// the first row with no match; for example, if rows 50 to 44 match and row 43 does
			// not, it returns 44. It returns -1 when every scanned row matches.
			for (int i = startY; i >= stopY - 1; i--)
			{
				if (RowContains(bitmap, x, i, width, predicate) == false)
				{
					return i + 1;
				}
			}
			return -1;
		}

		private static int CountPixels(FastBitmap bitmap, int x, int y, int width, int height, Func<drawing::Color, bool> predicate)
		{
			int num = 0;
			for (int i = 0; i < width; i++)
			{
				for (int j = 0; j < height; j++)
				{
					if (predicate(bitmap.GetPixel(x + i, y + j)))
					{
						num++;
					}
				}
			}
			return num;
		}

		private static bool RowContains(FastBitmap bitmap, int x, int y, int width, Func<drawing::Color, bool> predicate)
		{
			for (var i = 0; i < width; i++)
			{
				if (predicate(bitmap.GetPixel(x + i, y)))
				{
					return true;
				}
			}
			return false;
		}
	}
}
