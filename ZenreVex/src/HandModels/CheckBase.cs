using System.Drawing;

namespace HandModels
{
	/// <summary>
	/// Base of the screen checks that a table layout keeps per seat: the area of the screen the
	/// check looks at, as fractions of the screen.
	/// </summary>
	public abstract class CheckBase
	{
		public RelativeRect Area { get; set; }

		public RelativeRect Region()
		{
			return Area;
		}

		/// <summary>
		/// The check's answer for the screenshot; checks that test pixels themselves override it.
		/// </summary>
		public virtual bool Matches(Bitmap bitmap)
		{
			return ((IScreenCheck)this).IfContains(bitmap);
		}
	}
}
