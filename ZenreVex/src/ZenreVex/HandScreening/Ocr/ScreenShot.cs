/*
 * Declares an empty ScreenShot class in the OCR namespace, with no members or behavior.
 */
namespace ZenreVex.HandScreening.Ocr
{
	public class ScreenShot
	{
	}
}
