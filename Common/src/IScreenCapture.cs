/*
 * Captures the client area of the window with a given handle as a Bitmap.
 */
using System.Drawing;

namespace Common {
	public interface IScreenCapture {
		Bitmap ScreenClientArea(System.IntPtr hwnd);
	}
}
