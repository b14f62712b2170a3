using System.Drawing;
using ZenreVex.Layouts;

namespace HandModels
{
	/// <summary>
	/// A screen check made of a pixel filter: true when every pixel of the filter's area passes.
	/// </summary>
	public class FilteredColorRegion : IScreenCheck
	{
		private readonly PixelFilter _filter;

		public FilteredColorRegion(PixelFilter filter)
		{
			_filter = filter;
		}

		public bool IfContains(Bitmap screen_original_bitmap)
		{
			return _filter.MatchesBitmap(screen_original_bitmap);
		}
	}
}
