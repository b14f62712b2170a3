/*
 * Top-seat layout; it keeps every base area and check unchanged at its anchor.
 */
namespace ZenreVex.Layouts
{
	public class TopSeatLayout : HandModels.TableLayout
	{
		public TopSeatLayout(int x, int y, System.Drawing.Size screenSize) : base(x, y, screenSize)
		{
		}
	}
}
