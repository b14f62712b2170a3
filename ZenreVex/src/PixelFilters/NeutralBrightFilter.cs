/*
 * Accepts near-gray pixels at or above a brightness floor. With a tolerance of 0 and a floor of
 * 120, (130,130,130) passes but (130,131,130) fails. The defaults of 255 and 0 accept only pure
 * white.
 */
using System;
using ZenreVex.Layouts;

// ReSharper disable once CheckNamespace
namespace PixelFilters
{
	public class NeutralBrightFilter : PixelFilter
	{
		#region Constructor

		public NeutralBrightFilter(HandModels.RelativeRect area, int minBrightness = 255, int tolerance = 0) : base(area)
		{
			this.minBrightness = minBrightness;
			this.tolerance = tolerance;
		}

		#endregion

		#region BaseClass

		protected override bool IsMatch(HandModels.PixelSample sample)
		{
			// Red–green is not compared directly; it stays within twice the tolerance through
			// blue.
			return Math.Abs(sample.Color.R - sample.Color.B) <= tolerance
			       && Math.Abs(sample.Color.B - sample.Color.G) <= tolerance
			       && Math.Min(Math.Min(sample.Color.R, sample.Color.B), sample.Color.G) >= minBrightness;
		}

		#endregion

		private readonly int minBrightness;
		private readonly int tolerance;
	}
}
