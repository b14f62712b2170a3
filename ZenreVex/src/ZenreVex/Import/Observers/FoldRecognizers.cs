/*
 * Four screen checks that sample regions of a screenshot, scaled with ToSeat, and answer through
 * IfContains. HomeScreenDetector wants a 2x2 probe, placed in a 720x1280 layout, to be entirely
 * white at threshold 120. NoRedRegionCheck and AccentColorCheck reject warm or red pixels, and
 * AccentColorCheck also needs a bright white pixel in its content region. WhiteBorderCheck needs a
 * white pixel and no red in its frame, then rejects frames whose top rows or edges show gray.
 */
using D;
using App.Choices;
using Common.Entities;
using ZenreVex.Extensions;
using HandModels;
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;

namespace ZenreVex.Import.Observers
{
    public class HomeScreenDetector : CheckBase, IScreenCheck
    {
        private RelativeRect checkRegion;

        private RelativeRect region;

        private Size baseSize = new Size(720, 1280);

        public HomeScreenDetector()
        {
            checkRegion = RelativeRect.FromPixels(292, 1205, 2, 2, baseSize);
        }

        public bool IfContains(Bitmap bitmap)
        {
            return checkRegion.ToSeat(bitmap.Size).EnumerateBitmap(bitmap, 1, 1).All((PixelSample p) => p.Color.IsWhite(120));
        }

        public new RelativeRect Region
        {
            get { return region; }
            set { region = value; }
        }
    }

    public class NoRedRegionCheck : CheckBase, IScreenCheck
    {
        private readonly RelativeRect checkRegion;

        private RelativeRect region;

        public NoRedRegionCheck(RelativeRect region)
        {
            checkRegion = region;
        }

        public new RelativeRect Region
        {
            get { return region; }
            set { region = value; }
        }

        public bool IfContains(Bitmap bitmap)
        {
            // Any stops at the first warm pixel; an empty region has none, so the check returns
            // true.
            if (checkRegion.ToSeat(bitmap.Size).EnumerateBitmap(bitmap, 1, 1).Any(IsWarmPixel))
            {
                return false;
            } else {
                return true;
            }            
        }

        /// <summary>
        /// (150, 100, 60) is brownish: R is over 70 and over 1.2 times G (120), and G is over 1.2
        /// times B (72).
        /// </summary>
        private bool IsBrownish(Color c)
        {
            return c.R > 70 && c.R > 1.2 * c.G && c.G > 1.2 * c.B;
        }

        private bool IsWarmPixel(PixelSample pixel)
        {
            // && binds tighter than ||, so a pixel is warm when it is bright orange-like, such as
            // (230, 150, 40), or when it is brownish.
            return pixel.Color.R > 200 && pixel.Color.G > 100 && pixel.Color.B < pixel.Color.G || IsBrownish(pixel.Color);
        }
    }
}

namespace PixelFilters
{
    public class AccentColorCheck : CheckBase, IScreenCheck
    {
        private readonly RelativeRect highlightRegion;

        private readonly RelativeRect contentRegion;

        private RelativeRect region;

        public AccentColorCheck(RelativeRect highlightRegion, RelativeRect contentRegion)
        {
            this.highlightRegion = highlightRegion;
            this.contentRegion = contentRegion;
        }

        public bool IfContains(Bitmap bitmap)
        {
            // This is the same bright orange-like test as the first part of IsWarmPixel; such a
            // pixel anywhere in the highlight region rejects the frame at once.
            if (highlightRegion.ToSeat(bitmap.Size).EnumerateBitmap(bitmap, 1, 1).Any((PixelSample p) => p.Color.R > 200 && p.Color.G > 100 && p.Color.B < p.Color.G))
            {
                return false;
            }
            bool hasWhite = false;
            // SampleBitmap thins regions larger than 3x3 to every third column and second row, so
            // red or white found only on skipped pixels is not seen.
            foreach (var pixel in contentRegion.ToSeat(bitmap.Size).SampleBitmap(bitmap))
            {
                // A red pixel rejects even after a white one was found, so the loop cannot stop
                // early on white.
                if (IsRed(pixel.Color) || IsReddish(pixel.Color))
                {
                    return false;
                }
                if (IsBrightWhite(pixel.Color))
                {
                    hasWhite = true;
                }
            }
            if (!hasWhite)
            {
                return false;
            }
            return true;
        }

        private bool IsRed(Color c)
        {
            return c.R > 200 && c.R - c.G > 30 && c.R - c.B > 30;
        }

        private bool IsBrightWhite(Color c)
        {
            return c.R > 240 && c.G > 240 && c.B > 240;
        }

        private bool IsReddish(Color c)
        {
            // R over 50 is checked first, so a zero G or B gives a double ratio of positive
            // infinity and counts as reddish, as in (60, 0, 0); (60, 30, 30) passes with ratios of
            // 2.
            return c.R > 50 && (double)c.R / (double)c.G > 1.5 && (double)c.R / (double)c.B > 1.5;
        }

        public new RelativeRect Region
        {
            get { return region; }
            set { region = value; }
        }
    }

    public class WhiteBorderCheck : CheckBase, IScreenCheck
    {
        private readonly RelativeRect frameRegion;

        private RelativeRect region;
        public WhiteBorderCheck(RelativeRect frameRegion)
        {
            this.frameRegion = frameRegion;
        }

        public bool IfContains(Bitmap bitmap)
        {
            // Set once any frame pixel is white at threshold 200; without one the frame is
            // rejected.
            bool isReliable = false;
            foreach (var pixel in frameRegion.ToSeat(bitmap.Size).EnumerateBitmap(bitmap, 1, 1))
            {
                if (IsRed(pixel.Color) || IsReddish(pixel.Color))
                {
                    return false;
                }
                if (pixel.Color.IsWhite(200))
                {
                    isReliable = true;
                }
            }
            if (!isReliable)
            {
                return false;
            }
            // The gray tests run only for frames that passed the color scan.
            if (HasGrayStripe(bitmap, frameRegion) || HasGrayBorder(bitmap, frameRegion))
            {
                return false;
            }
            return true;
        }
        private bool IsRed(Color c)
        {
            return c.R > 200 && c.R - c.G > 30 && c.R - c.B > 30;
        }
        private bool IsReddish(Color c)
        {
            return c.R > 50 && (double)c.R / (double)c.G > 1.5 && (double)c.R / (double)c.B > 1.5;
        }

        /// <summary>
        /// Looks at the first five rows of the region. A row counts as a stripe when its leftmost
        /// and rightmost gray pixels are at least 95% of the width apart, and gaps between them are
        /// allowed. With width 40 the bar is 38, so gray at offsets 1 and 39 is enough. A row with
        /// no gray leaves 0 minus Int32.MaxValue, which never passes.
        /// </summary>
        private static bool HasGrayStripe(Bitmap bitmap, RelativeRect r)
        {
            int checkStripesCount = 5;
            if (bitmap.Height < checkStripesCount)
            {
                throw new InvalidOperationException("Bitmap has too small height");
            }

            var cr = r.ToSeat(bitmap.Size);
            // Rows cr.Y through cr.Y + 4 are read, so the region must start at least five rows
            // above the bitmap's bottom for these reads to stay inside it.
            for (int yOffset = 0; yOffset < checkStripesCount; yOffset++)
            {
                int minGrayPixelDistance = Int32.MaxValue;
                int maxGrayPixelDistance = 0;
                for (int xOffset = 0; xOffset < cr.Width; xOffset++)
                {
                    bool isGray = bitmap.GetPixel(cr.X + xOffset, cr.Y + yOffset).IsGray(120, 1);
                    if (isGray)
                    {
                        minGrayPixelDistance = Math.Min(minGrayPixelDistance, xOffset);
                        maxGrayPixelDistance = xOffset;
                    }
                }
                if (maxGrayPixelDistance - minGrayPixelDistance >= (int)(cr.Width * 0.95))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Any single gray pixel at threshold 120 on the top or bottom row, or on the left or right
        /// column, of the region is enough to return true.
        /// </summary>
        private static bool HasGrayBorder(Bitmap bitmap, RelativeRect r)
        {
            var cr = r.ToSeat(bitmap.Size);
            for (int xOffset = 0; xOffset < cr.Width; xOffset++)
            {
                if (bitmap.GetPixel(cr.X + xOffset, cr.Y).IsGray(120, 1))
                    return true;
                // Bottom and Right are X+Width and Y+Height, one pixel past the sampled area, so
                // these reads step back one to hit the last row and column inside it.
                if (bitmap.GetPixel(cr.X + xOffset, cr.Bottom - 1).IsGray(120, 1))
                    return true;
            }
            for (int yOffset = 0; yOffset < cr.Height; yOffset++)
            {
                if (bitmap.GetPixel(cr.X, cr.Y + yOffset).IsGray(120, 1))
                    return true;
                if (bitmap.GetPixel(cr.Right - 1, cr.Y + yOffset).IsGray(120, 1))
                    return true;
            }
            return false;
        }

        public new RelativeRect Region
        {
            get { return region; }
            set { region = value; }
        }
    }
}
