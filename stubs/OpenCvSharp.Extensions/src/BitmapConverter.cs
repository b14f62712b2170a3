// Stand-in for OpenCvSharp's Bitmap bridge (OpenCvSharp.Extensions, which no registry serves here):
// copies pixels between System.Drawing bitmaps and OpenCV Mats, 8 bits per channel in OpenCV's
// BGR(A) order, which is how GDI+ keeps them in memory.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace OpenCvSharp.Extensions
{
    public static class BitmapConverter
    {
        /// <summary>
        /// 8-bit grey, 24-bit BGR and 32-bit BGRA bitmaps keep their channels; any other format is
        /// drawn into a 24-bit copy first. The caller owns the returned Mat.
        /// </summary>
        public static Mat ToMat(this Bitmap src)
        {
            if (src == null)
                throw new ArgumentNullException(nameof(src));

            switch (src.PixelFormat)
            {
                case PixelFormat.Format8bppIndexed:
                    return Copy(src, MatType.CV_8UC1, 1);
                case PixelFormat.Format24bppRgb:
                    return Copy(src, MatType.CV_8UC3, 3);
                case PixelFormat.Format32bppArgb:
                case PixelFormat.Format32bppRgb:
                case PixelFormat.Format32bppPArgb:
                    return Copy(src, MatType.CV_8UC4, 4);
                default:
                    using (var copy = new Bitmap(src.Width, src.Height, PixelFormat.Format24bppRgb))
                    {
                        using (var graphics = Graphics.FromImage(copy))
                            graphics.DrawImage(src, 0, 0, src.Width, src.Height);
                        return Copy(copy, MatType.CV_8UC3, 3);
                    }
            }
        }

        /// <summary>
        /// A new bitmap with the Mat's pixels: 1 channel gives 8-bit grey, 3 channels 24-bit BGR,
        /// 4 channels 32-bit BGRA. A Mat cut from a bigger one (a region) is read row by row.
        /// </summary>
        public static Bitmap ToBitmap(this Mat src)
        {
            if (src == null)
                throw new ArgumentNullException(nameof(src));

            int channels = src.Channels();
            PixelFormat format = channels == 1 ? PixelFormat.Format8bppIndexed
                : channels == 3 ? PixelFormat.Format24bppRgb
                : channels == 4 ? PixelFormat.Format32bppArgb
                : throw new ArgumentException($"A Mat with {channels} channels has no bitmap format", nameof(src));

            var bitmap = new Bitmap(src.Width, src.Height, format);
            if (channels == 1)
            {
                ColorPalette palette = bitmap.Palette;
                for (int i = 0; i < 256; i++)
                    palette.Entries[i] = Color.FromArgb(i, i, i);
                bitmap.Palette = palette;
            }

            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, src.Width, src.Height), ImageLockMode.WriteOnly, format);
            try
            {
                int rowBytes = src.Width * channels;
                var row = new byte[rowBytes];
                long step = src.Step();
                for (int y = 0; y < src.Height; y++)
                {
                    Marshal.Copy(new IntPtr(src.Data.ToInt64() + y * step), row, 0, rowBytes);
                    Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, rowBytes);
                }
            }
            finally
            {
                bitmap.UnlockBits(data);
            }

            return bitmap;
        }

        private static Mat Copy(Bitmap src, MatType type, int bytesPerPixel)
        {
            var mat = new Mat(src.Height, src.Width, type);
            BitmapData data = src.LockBits(new Rectangle(0, 0, src.Width, src.Height), ImageLockMode.ReadOnly, src.PixelFormat);
            try
            {
                int rowBytes = src.Width * bytesPerPixel;
                var row = new byte[rowBytes];
                long step = mat.Step();
                for (int y = 0; y < src.Height; y++)
                {
                    Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, rowBytes);
                    Marshal.Copy(row, 0, new IntPtr(mat.Data.ToInt64() + y * step), rowBytes);
                }
            }
            finally
            {
                src.UnlockBits(data);
            }

            return mat;
        }
    }
}
