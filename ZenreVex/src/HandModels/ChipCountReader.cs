using System.Drawing;
using System.Linq;
using ZenreVex.Extensions;

namespace HandModels
{
	/// <summary>
	/// Gate of a card slot: true when a face-up card lies in the slot, i.e. the card's face
	/// (white) shows in its rank area and its suit area.
	/// </summary>
	public class ChipCountReader : CheckBase, IScreenCheck
	{
		private readonly RelativeRect _suitArea;

		private readonly RelativeRect _rankArea;

		private readonly RelativeSize _cardSize;

		public ChipCountReader(RelativeRect suitArea, RelativeRect rankArea, RelativeSize cardSize)
		{
			_suitArea = suitArea;
			_rankArea = rankArea;
			_cardSize = cardSize;
			Area = rankArea;
		}

		public bool IfContains(Bitmap screen_original_bitmap)
		{
			return HasFace(_rankArea, screen_original_bitmap) && HasFace(_suitArea, screen_original_bitmap);
		}

		private static bool HasFace(RelativeRect area, Bitmap bitmap)
		{
			return area.ToSeat(bitmap.Size).SampleBitmap(bitmap).Any(p => p.Color.IsWhite(200));
		}
	}
}
