/*
 * Keeps one frozen brush per room; the first request for a room stores an ImageBrush over an empty
 * BitmapImage, and later requests for that room return the same brush.
 */
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ZenreVex.Poker;

namespace ZenreVex.Replayer
{
	public class ReplayerBackgroundCache
	{
		public Dictionary<Rooms, Brush> Backgrounds = new Dictionary<Rooms, Brush>();

		public Brush GetBackground(Rooms room)
		{
			if (!Backgrounds.TryGetValue(room, out var background))
			{
				background = new ImageBrush(new BitmapImage());
				background.Freeze();
				Backgrounds.Add(room, background);
			}
			return background;
		}
	}
}
