/*
 * Accepts a pixel only when red, green and blue are exactly equal; a difference of one in any
 * channel fails, and every pixel in the area must pass.
 */
using ZenreVex.Layouts;

// ReSharper disable once CheckNamespace
namespace PixelFilters
{
	public class GrayscaleFilter : PixelFilter
	{
		#region Constructor

		public GrayscaleFilter(HandModels.RelativeRect area) : base(area)
		{
		}

		#endregion

		#region BaseClass

		protected override bool IsMatch(HandModels.PixelSample sample)
		{
			return sample.Color.R == sample.Color.B && sample.Color.B == sample.Color.G;
		}

		#endregion
	}
}
