/*
 * Moves System.Drawing bitmaps between byte arrays, PNG bytes and files, and redraws a bitmap into
 * another pixel format.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Common
{
    public static class BitmapExtensions
    {
        public static Bitmap ToBitmap(this byte[] bytes)
        {
            // The stream stays open because GDI+ needs the source stream for the whole lifetime of
            // the Bitmap.
            return new Bitmap(new MemoryStream(bytes));
        }

        public static byte[] GetDataBytesPng(this Bitmap bmp)
        {
            using (var stream = new MemoryStream())
            {
                bmp.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        public static Bitmap LoadBitmap(this string filePath)
        {
            // Checking existence first means a missing path raises FileNotFoundException carrying
            // that path, instead of the constructor's ArgumentException.
            if (!File.Exists(filePath))
                throw new FileNotFoundException(filePath);

            return new Bitmap(filePath);
        }

        /// <returns>true if passed bitmap pixel format is different from desired pixel format</returns>
        public static bool ChangePixelFormat(this Bitmap bitmap, out Bitmap newBitmap, PixelFormat pixelFormat)
        {
            // When the formats already match, newBitmap is null and the method returns false, so
            // the caller keeps the original. When it returns true, the caller owns the new bitmap.
            if (bitmap.PixelFormat == pixelFormat)
            {
                newBitmap = null;
                return false;
            }

            newBitmap = new Bitmap(bitmap.Width, bitmap.Height, pixelFormat);
            using (Graphics g = Graphics.FromImage(newBitmap))
            {
                // Drawing into a rectangle of the same size copies every pixel, and GDI+ converts
                // each one to the target format.
                g.DrawImage(bitmap, new Rectangle(0, 0, newBitmap.Width, newBitmap.Height));
            }
            return true;
        }
    }
}
