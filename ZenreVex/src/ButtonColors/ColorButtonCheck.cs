/*
 * Decides whether a screenshot shows one of a set of known button states by comparing two single
 * pixels with fixed colors. Matches first reads the pixel at the fractional X,Y of the base
 * class's Region(), and an exact match with CoralRed answers true at once. Otherwise the answer
 * comes from IsButtonColor on the pixel at resetRegion's fractional X,Y. Comparisons use Color
 * equality, so a pixel one unit off a listed color does not match.
 */
using Common;
using HandModels;

namespace ButtonColors
{
    public class ColorButtonCheck : ScreenCheckBase
    {
        public static readonly System.Drawing.Color CoralRed = ColorHelper.ToSystemDrawingColor("#D76D6D");

        public static readonly System.Drawing.Color RedButton = ColorHelper.ToSystemDrawingColor("#CD4949");

        public static readonly System.Drawing.Color BlueButton = ColorHelper.ToSystemDrawingColor("#5A8BCF");

        public static readonly System.Drawing.Color TransparentColor = System.Drawing.Color.Transparent;

        public static readonly System.Drawing.Color GreenButton = ColorHelper.ToSystemDrawingColor("#25C377");

        public static readonly System.Drawing.Color GrayColor = ColorHelper.ToSystemDrawingColor("#777777");

        private RelativeRect resetRegion;

        public ColorButtonCheck(RelativeRect region, RelativeRect resetRegion):
            base(region)
        {
            this.resetRegion = resetRegion;
        }

        public override bool Matches(System.Drawing.Bitmap bitmap)
        {
            // X and Y are fractions of the bitmap size, truncated to pixel indices, and must stay
            // below 1 to index inside the bitmap; X of 0.5 on a 540-wide frame reads column 270.
            if (bitmap.GetPixel((int)((double)bitmap.Width * Region().X), (int)((double)bitmap.Height * Region().Y)) == CoralRed)
            {
                return true;
            }

            return IsButtonColor(bitmap.GetPixel((int)(resetRegion.X * (double)bitmap.Width), (int)(resetRegion.Y * (double)bitmap.Height)));
        }

        public static bool IsButtonColor(System.Drawing.Color c)
        {
            return c == RedButton || c == BlueButton || c == TransparentColor || c == GreenButton;
        }

        /// <summary>
        /// Same test as IsButtonColor, with GrayColor also accepted.
        /// </summary>
        public static bool IsButtonOrGray(System.Drawing.Color c)
        {
            return c == GrayColor || c == RedButton || c == BlueButton || c == TransparentColor || c == GreenButton;
        }
    }
}
