/*
 * Bottom-seat layout; adds nothing to the base constructor, so it keeps the shared areas moved to
 * its anchor.
 */
namespace ZenreVex.Layouts
{
	public class BottomSeatLayout : HandModels.TableLayout
	{
		public BottomSeatLayout(int x, int y, System.Drawing.Size screenSize) : base(x, y, screenSize)
		{
		}
	}
}
