using System;
using System.Drawing;
using OpenCvSharp;
using BitmapConverter = OpenCvSharp.Extensions.BitmapConverter;
using Size = System.Drawing.Size;

namespace ZenreVex.Extensions
{
    /// <summary>
    /// Bridges between System.Drawing screen captures and OpenCV for reading cards from table
    /// screenshots (OpenCvHelper, OpenCvTemplateProvider).
    /// </summary>
    public static class OpenCvExtensions
    {
        /// <summary>
        /// A new Mat with the bitmap's pixels; the caller owns it.
        /// </summary>
        public static Mat ToMat(this Bitmap bitmap) => BitmapConverter.ToMat(bitmap);

        public static OpenCvSharp.Size ToOpenCvSize(this Size size) => new OpenCvSharp.Size(size.Width, size.Height);

        /// <summary>
        /// The size scaled by the ratio of newBase to oldBase on each axis, e.g. 20x10 with
        /// 1000x800 over 500x400 gives 40x20.
        /// </summary>
        public static Size Scale(this Size size, Size newBase, Size oldBase)
        {
            return new Size(
                (int)Math.Round(size.Width * (double)newBase.Width / oldBase.Width),
                (int)Math.Round(size.Height * (double)newBase.Height / oldBase.Height));
        }
    }
}
