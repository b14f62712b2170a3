using System.Drawing;

namespace HandModels
{
	public static class ScreenCheckExtensions
	{
		/// <summary>
		/// The check's answer for the screenshot.
		/// </summary>
		public static bool Matches(this IScreenCheck check, Bitmap bitmap)
		{
			return check.IfContains(bitmap);
		}
	}
}
