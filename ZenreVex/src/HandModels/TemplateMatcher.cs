/*
 * Checks whether a stored template appears inside a fixed pixel region of an image. It crops the
 * region, runs OpenCV normalized correlation matching, and reports a match when the best score
 * exceeds 0.9.
 */
using System;
using OpenCvSharp;

// ReSharper disable once CheckNamespace

namespace HandModels
{
	public class TemplateMatcher
	{
		public TemplateMatcher(Mat template, Region area)
		{
			this.template = template ?? throw new ArgumentNullException(nameof(template));
			this.area = area;
		}

		public bool Matches(Mat mat)
		{
			if (mat == null)
			{
				throw new ArgumentNullException(nameof(mat));
			}
			// This Mat is a view onto the region of the source image, and OpenCV throws if the
			// rectangle extends outside the image.
			using (var bitmap = new Mat(mat, new Rect(area.X, area.Y, area.Width, area.Height)))
			{
				using (var bitmap2 = bitmap.MatchTemplate(template, TemplateMatchModes.CCoeffNormed))
				{
					bitmap2.MinMaxLoc(out double minVal, out double maxVal);
					// CCoeffNormed scores run from −1 to 1, where 1 is a perfect match, so only
					// the highest score matters here.
					if (maxVal > 0.9)
					{
						return true;
					}
					return false;
				}
			}
		}

		private readonly Mat template;
		private readonly Region area;
	}
}
