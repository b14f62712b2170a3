/*
 * Caches one OpenCV Mat per screen size for a single template image, resized with
 * BitmapTemplate.Scale so it matches the capture resolution. BitmapTemplate stores the image with
 * its reference sizes, and the empty template subclasses give the providers distinct types to
 * build.
 */
using System.Collections.Generic;
using System.Drawing;
using Common;
using ZenreVex.Helpers;
using HandModels;
using OpenCvSharp;
using Size = System.Drawing.Size;

namespace ZenreVex.Helpers
{
	public class BitmapTemplateCache
	{
		private readonly BitmapTemplate _bitmapTemplate;

		private Dictionary<Size, Mat> _cache = new Dictionary<Size, Mat>();

		public BitmapTemplateCache(BitmapTemplate bitmapTemplate)
		{
			_bitmapTemplate = bitmapTemplate;
		}

		public Mat GetMat(Size screenSize)
		{
			// The first call for a size builds and stores the Mat. Every later caller gets the
			// same instance, and this cache never disposes it.
			lock (_cache)
			{
				if (_cache.TryGetValue(screenSize, out var value))
				{
					return value;
				}

				Mat mat = calculate(screenSize);
				_cache.Add(screenSize, mat);
				return mat;
			}
		}

		private Mat calculate(Size size)
		{
			return OpenCvHelper.GetMat(_bitmapTemplate.Image, _bitmapTemplate.Scale(size));
		}
	}
}

namespace HandModels
{
	public class PokerCardBitmap : TemplateBitmap<string>
	{
	}

	public class CardRankTemplate : TemplateMat<string>
	{
	}

	public class CardSuitTemplate : TemplateMat<string>
	{
	}

	public class BitmapTemplate
	{
		public Bitmap Image;

		public Size ReferenceScreenSize;

		public Size ReferenceSize;

		/// <summary>
		/// Scales width and height separately. Example: a 40x40 template made on a 720x1280 screen
		/// becomes 30x30 on a 540x960 screen.
		/// </summary>
		public Size Scale(Size screenSize)
		{
			return new Size(
				(int)((double)ReferenceSize.Width * screenSize.Width / ReferenceScreenSize.Width).Rounded(0),
				(int)((double)ReferenceSize.Height * screenSize.Height / ReferenceScreenSize.Height).Rounded(0));
		}
	}
}
