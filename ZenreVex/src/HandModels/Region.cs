/*
 * An integer pixel rectangle, either given directly or scaled from a RelativeRect of fractions
 * against a concrete Size. It is then handed on as a System.Drawing Rectangle or an OpenCvSharp
 * Rect, or walked pixel by pixel. The enumerators lazily yield PixelSample values through
 * PixelSample.FromBitmap, column by column, and the Sample methods thin that grid for regions
 * larger than 3x3. Right and Bottom are exclusive edges, in line with Contains.
 */
using Common;
using Common.Entities;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace HandModels
{
    public class Region
    {
        public int X;

        public int Y;

        public int Width;

        public int Height;

        public int Right
        {
            get { return X + Width; }
        }

        public int Bottom
        {
            get { return Y + Height; }
        }

        public int CenterX
        {
            get { return X + Width / 2; }
        }

        public int CenterY
        {
            get { return Y + Height / 2; }
        }

        public Size ToSize
        {
            get { return new Size(Width, Height); }
        }

        public Region(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Height = height;
            Width = width;
        }

        /// <summary>
        /// Position and size are rounded with Math.Round, which rounds halves to even, so 0.5 of
        /// 540 gives X 270. A relative size within 1e-05 of zero becomes 0 pixels, and enumeration
        /// then yields nothing. Any other size is kept to at least 1 pixel, so 0.0005 of 540, which
        /// rounds to 0, becomes 1.
        /// </summary>
        public Region(RelativeRect relative, Size size)
        {
            X = (int)Math.Round(relative.X * size.Width);
            Y = (int)Math.Round(relative.Y * size.Height);
            if (DoubleExtensions.IsAlmostZero(relative.Width, 1e-05))
            {
                Width = 0;
            }
            else
            {
                Width = Math.Max(1, (int)Math.Round(relative.Width * size.Width));
            }
            if (DoubleExtensions.IsAlmostZero(relative.Height, 1e-05))
            {
                Height = 0;
                return;
            }
            Height = Math.Max(1, (int)Math.Round(relative.Height * size.Height));
        }

        public Rectangle ToRectangle()
        {
            return new Rectangle(X, Y, Width, Height);
        }

        public OpenCvSharp.Rect ToCvRect()
        {
            return new OpenCvSharp.Rect(X, Y, Width, Height);
        }

        public bool Contains(int x, int y)
        {
            // Half-open test: X itself is inside, X + Width is not.
            return X <= x && x < X + Width && Y <= y && y < Y + Height;
        }

        public IEnumerable<PixelSample> SampleFast(FastBitmap bitmap)
        {
            // Both sides must exceed 3 before the grid is thinned to every third column and every
            // second row; a 10x6 region then yields columns 0, 3, 6, 9 by rows 0, 2, 4, twelve
            // samples.
            if (Width > 3 && Height > 3)
            {
                return EnumerateFast(bitmap, 3, 2);
            }
            return EnumerateFast(bitmap, 1, 1);
        }

        public IEnumerable<PixelSample> SampleBitmap(Bitmap bitmap)
        {
            if (Width > 3 && Height > 3)
            {
                return EnumerateBitmap(bitmap, 3, 2);
            }
            return EnumerateBitmap(bitmap, 1, 1);
        }

        /// <summary>
        /// Coordinates are not clipped to the bitmap here, so the region is expected to lie inside
        /// it.
        /// </summary>
        public IEnumerable<PixelSample> EnumerateFast(FastBitmap bitmap, int stepX = 1, int stepY = 1)
        {
            for (int dx = 0; dx < Width; dx += stepX)
            {
                for (int dy = 0; dy < Height; dy += stepY)
                {
                    yield return PixelSample.FromBitmap(X + dx, Y + dy, bitmap);
                }
            }
        }

        public IEnumerable<PixelSample> EnumerateBitmap(Bitmap bitmap, int stepX = 1, int stepY = 1)
        {
            for (int dx = 0; dx < Width; dx += stepX)
            {
                for (int dy = 0; dy < Height; dy += stepY)
                {
                    yield return PixelSample.FromBitmap(X + dx, Y + dy, bitmap);
                }
            }
        }

        public override string ToString()
        {
            return string.Format("{0}, {1}; {2}x{3}", X, Y, Width, Height);
        }
    }
}
