using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace ZenreVex.Replayer.Chips
{
    /// <summary>
    /// Loads each image file once and hands out the same frozen bitmap afterwards.
    /// </summary>
    public class BitmapCache
    {
        private readonly Dictionary<string, BitmapSource> bitmaps = new Dictionary<string, BitmapSource>();

        public BitmapSource GetBitmap(string fileName)
        {
            lock (bitmaps)
            {
                if (!bitmaps.TryGetValue(fileName, out var bitmap))
                {
                    var image = new BitmapImage();
                    image.BeginInit();
                    image.UriSource = new Uri(fileName, UriKind.RelativeOrAbsolute);
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.EndInit();
                    image.Freeze();
                    bitmaps[fileName] = bitmap = image;
                }
                return bitmap;
            }
        }
    }
}
