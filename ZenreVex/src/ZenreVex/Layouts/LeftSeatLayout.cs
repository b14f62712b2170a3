/*
 * Left-seat layout; it keeps every base area and check unchanged at its anchor.
 */
namespace ZenreVex.Layouts
{
	public class LeftSeatLayout : HandModels.TableLayout
	{
		public LeftSeatLayout(int x, int y, System.Drawing.Size screenSize) : base(x, y, screenSize)
		{
		}
	}
}
