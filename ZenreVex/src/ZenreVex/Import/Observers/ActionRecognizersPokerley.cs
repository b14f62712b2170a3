/*
 * Three screen checks, each answering through IfContains by mapping RelativeRects onto the
 * screenshot with ToSeat and testing the pixels inside. YellowHighlightCheck and
 * GoldButtonDetector judge fixed colors directly. DarkPanelDetector runs a fresh
 * GoldButtonDetector first and rejects any frame that detector accepts. Each Region property hides
 * the base member with new; only GoldButtonDetector reads its own in IfContains, and the others
 * only store the value.
 */
using App.Choices;
using Common;
using D;
using ZenreVex.Extensions;
using HandModels;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;

namespace ZenreVex.Import.Observers
{
    public class YellowHighlightCheck : CheckBase, IScreenCheck
    {
        private readonly RelativeRect raiseToRegion;

        private readonly RelativeRect raiseRegion;

        private RelativeRect tiltIcon;

        public YellowHighlightCheck(RelativeRect raiseToRegion, RelativeRect raiseRegion)
        {
            this.raiseToRegion = raiseToRegion;
            this.raiseRegion = raiseRegion;
        }

        public bool IfContains(Bitmap bitmap)
        {
            // Any stops at the first pixel that is white at threshold 200 or exactly btnColor;
            // such a pixel in either region makes the check false, so true needs both regions free
            // of them.
            if (raiseToRegion.ToSeat(bitmap.Size).EnumerateBitmap(bitmap, 1, 1).Any((PixelSample p) => p.Color.IsWhite(200) || p.Color == btnColor))
            {
                return false;
            }

            if (raiseRegion.ToSeat(bitmap.Size).EnumerateBitmap(bitmap, 1, 1).Any((PixelSample p) => p.Color.IsWhite(200) || p.Color == btnColor))
            {
                return false;
            }

            return true;
        }

        static System.Drawing.Color btnColor = ColorHelper.ToSystemDrawingColor("#D9C42B");

        public new RelativeRect Region
        {
            get { return tiltIcon; }
            set { tiltIcon = value; }
        }
    }

    public class GoldButtonDetector : CheckBase, IScreenCheck
    {
        private RelativeRect region;

        public GoldButtonDetector()
        {
            // The 2x2 probe is given in pixels of a 540x960 layout, so ToSeat can place it on
            // screenshots of other sizes.
            Region = RelativeRect.FromPixels(265, 933, 2, 2, new Size(540, 960));
        }

        public bool IfContains(Bitmap bitmap)
        {
            // Every probe pixel must equal goldColor exactly; one differing pixel gives false.
            return Region.ToSeat(bitmap.Size).EnumerateBitmap(bitmap, 1, 1).All((PixelSample p) => p.Color == goldColor);
        }

        private static System.Drawing.Color goldColor = ColorHelper.ToSystemDrawingColor("#D9AF6D");

        public new RelativeRect Region
        {
            get { return region; }
            set { region = value; }
        }
    }
    public class DarkPanelDetector : CheckBase, IScreenCheck
    {
        private static System.Drawing.Color panelColor = ColorHelper.ToSystemDrawingColor("#272727");

        private static System.Drawing.Color backgroundColor = ColorHelper.ToSystemDrawingColor("#1C1D1E");

        private static System.Drawing.Color grayColor = ColorHelper.ToSystemDrawingColor("#5A5A5A");

        private static System.Drawing.Color slateColor = ColorHelper.ToSystemDrawingColor("#4E6574");

        private static readonly RelativeRect edgeStrip = RelativeRect.FromPixels(1, 54, 2, 30, new Size(540, 960));

        private static readonly RelativeRect cornerArea = RelativeRect.FromPixels(15, 12, 12, 13, new Size(540, 960));

        private bool IsPanelColor(Color c)
        {
            return c.IsAlmostEqual(panelColor, 2);
        }

        private bool IsBackgroundColor(Color c)
        {
            return c.IsAlmostEqual(backgroundColor, 0);
        }

        private bool IsGrayOrSlate(Color c)
        {
            return c.IsAlmostEqual(grayColor, 2) || c.IsAlmostEqual(slateColor, 4);
        }

        private RelativeRect region;

        public bool IfContains(Bitmap bitmap)
        {
            if (new GoldButtonDetector().IfContains(bitmap))
            {
                return false;
            }
            // Unless at least five corner pixels are near the gray or slate colors, the frame is
            // accepted at once without the later tests.
            if (!cornerArea.ToSeat(bitmap.Size).EnumerateBitmap(bitmap, 1, 1).CountAtLeast(5, (PixelSample p) => IsGrayOrSlate(p.Color)))
            {
                return true;
            }
            // An edge strip entirely of background color, at tolerance 0, is also enough to
            // accept.
            if (edgeStrip.ToSeat(bitmap.Size).EnumerateBitmap(bitmap, 1, 1).All((PixelSample p) => IsBackgroundColor(p.Color)))
            {
                return true;
            }
            // Reads ten pixels, rows 5 through 14 of column 5, in raw bitmap coordinates that are
            // not scaled, so the bitmap needs at least 6 columns and 15 rows; each must be within
            // tolerance 2 of panelColor.
            for (int j = 5; j < 15; j++)
            {
                if (!IsPanelColor(bitmap.GetPixel(5, j)))
                {
                    return false;
                }
            }
            return true;
        }

        public new RelativeRect Region
        {
            get { return region; }
            set { region = value; }
        }
    }
}
