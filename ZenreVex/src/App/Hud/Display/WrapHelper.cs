/*
 * Brings total minus firstPosition into the range 1..size with a single wrap. For example, total
 * 2, firstPosition 5 and size 6 give -3, which becomes 3.
 */
using Placeholders;
using dalbeRel;



namespace App.Hud.Display
{
	public class WrapHelper
	{
		
		// === Возвращает позицию относительно другой === //
		public static int WrapValue(int total, int size, int firstPosition)
		{
			int remute = total - firstPosition;

			if (remute > size)
				remute = remute - size;
			else if (remute <= 0)
				remute = remute + size;

			return remute;
		}
	}
}
