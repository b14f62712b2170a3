using System.Drawing;

namespace HandModels
{
	/// <summary>
	/// A test on a table screenshot: true when the screen shows what the check looks for.
	/// </summary>
	public interface IScreenCheck
	{
		bool IfContains(Bitmap screen_original_bitmap);
	}
}
