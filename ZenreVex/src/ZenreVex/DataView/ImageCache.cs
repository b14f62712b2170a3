using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Images read from files once and shared (frozen), e.g. the badge images drawn on every HUD.
    /// </summary>
    public class ImageCache
    {
        private readonly object _lock = new object();
        private readonly Dictionary<string, BitmapImage> _images = new Dictionary<string, BitmapImage>(StringComparer.OrdinalIgnoreCase);

        public BitmapImage GetImage(string path)
        {
            lock (_lock)
            {
                if (!_images.TryGetValue(path, out var image))
                {
                    image = new BitmapImage();
                    image.BeginInit();
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.UriSource = new Uri(path);
                    image.EndInit();
                    image.Freeze();
                    _images[path] = image;
                }
                return image;
            }
        }
    }
}
