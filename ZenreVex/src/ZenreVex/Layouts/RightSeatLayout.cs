/*
 * Right-seat layout: after the base constructor runs, it moves FoldedMarker to a right-side
 * position. It then rebuilds the checks that depend on that marker's region.
 */
using ButtonColors;
using ZenreVex.Import.Observers;
using HandModels;
using o;

namespace ZenreVex.Layouts
{
	public class RightSeatLayout : HandModels.TableLayout
	{
		public RightSeatLayout(int x, int y, System.Drawing.Size screenSize) : base(x, y, screenSize)
		{
			FoldedMarker = new ScreenCheckBase(RelativeRect.FromPixels(624, 762, 2, 2, new System.Drawing.Point(669, 800), screenSize).Translate(x, y, screenSize), "#777777");
			// Keeps the base bet region but pairs it with the new fold region; BetReader, built in
			// the base constructor, still uses that same bet region.
			BetAmountRegion = new ColorButtonCheck(BetAmountRegion.Region(), this.FoldedMarker.Region());
			StackRegion = new AreaEmptyCheck(this.FoldedMarker.Region());
		}
	}
}
