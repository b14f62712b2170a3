/*
 * Matches a pixel only when its Color equals the given color under System.Drawing's ==, which
 * compares named-color state as well as the ARGB value; every pixel in the area must match.
 */
using ZenreVex.Layouts;
using drawing = System.Drawing;

namespace PixelFilters
{
	public class ExactColorFilter : PixelFilter
	{
		#region Constructor

		public ExactColorFilter(drawing::Color color, HandModels.RelativeRect area) : base(area)
		{
			this.color = color;
		}

		#endregion

		#region Baseclass

		protected override bool IsMatch(HandModels.PixelSample sample)
		{
			return sample.Color == color;
		}

		#endregion

		private readonly drawing::Color color;
	}
}
