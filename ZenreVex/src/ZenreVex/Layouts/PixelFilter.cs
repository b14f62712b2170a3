/*
 * Base for pixel-wise screen checks: Area is converted to a pixel region for the bitmap's size,
 * and the check passes only if every pixel satisfies the subclass's IsMatch.
 * IScreenCheck.IfContains forwards to MatchesBitmap.
 */
using System.Drawing;
using System.Linq;
using App.Choices;
using ZenreVex.Common.Extensions;
using HandModels;

namespace ZenreVex.Layouts
{
	/// <summary>
	/// Определяет, принадлежит ли пискель к заданному классу цветов
	/// </summary>
	public abstract class PixelFilter : IScreenCheck
	{
		#region Constructor

		public PixelFilter(RelativeRect area)
		{
			Area = area;
		}

		#endregion

		#region Public methods

		public bool MatchesBitmap(Bitmap bitmap)
		{
			// Enumerable.All returns true for an empty sequence, so a region with no pixels counts
			// as a match.
			return Area.ToSeat(bitmap.Size).EnumerateBitmap(bitmap).All(IsMatch);
		}

		bool IScreenCheck.IfContains(Bitmap bitmap) => MatchesBitmap(bitmap);

		#endregion

		#region Protected methods

		protected abstract bool IsMatch(PixelSample sample);

		#endregion

		public readonly RelativeRect Area;
	}
}
