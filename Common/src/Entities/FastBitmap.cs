using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Common.Entities
{
    /// <summary>
    /// Reads the pixels of a bitmap from a copy of its bits: Lock copies them, GetPixel reads the
    /// copy, Unlock lets the bitmap go. Without Lock, GetPixel locks for itself.
    /// </summary>
    public class FastBitmap : IDisposable
    {
        private readonly Bitmap _bitmap;
        private byte[] _pixels;
        private int _stride;

        public FastBitmap(Bitmap bitmap)
        {
            _bitmap = bitmap;
        }

        public int Width => _bitmap.Width;

        public int Height => _bitmap.Height;

        public void Lock()
        {
            var data = _bitmap.LockBits(new Rectangle(0, 0, _bitmap.Width, _bitmap.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                _stride = data.Stride;
                _pixels = new byte[Math.Abs(_stride) * data.Height];
                Marshal.Copy(data.Scan0, _pixels, 0, _pixels.Length);
            }
            finally
            {
                _bitmap.UnlockBits(data);
            }
        }

        public void Unlock()
        {
            _pixels = null;
        }

        public Color GetPixel(int x, int y)
        {
            if (_pixels == null)
                Lock();
            // 32bpp ARGB is stored as B, G, R, A.
            var index = y * Math.Abs(_stride) + x * 4;
            return Color.FromArgb(_pixels[index + 3], _pixels[index + 2], _pixels[index + 1], _pixels[index]);
        }

        public void Dispose()
        {
            Unlock();
        }
    }
}
