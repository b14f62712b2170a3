/*
 * Works out the rectangle a HUD covers around a table area, optionally scaled against a fixed
 * 792×546 design size. GetHudArea reads the gaps and scaling options from the general HUD config
 * and hands them to GetScaledHudArea. That method returns the margins, the scale and the enlarged
 * rectangle.
 */
using Common;
using System;
using HandModels;
using App.Choices;
using ZenreVex.Parsing;
using ZenreVex.Config;
using Rect = System.Windows.Rect;
using Size = System.Windows.Size;

namespace App.Hud.Display
{
    public static class HudGeometry
    {
        public static Size DesignSize = new Size(792, 546);

        public static double ToWidthRatio(double width)
        {
            return width / DesignSize.Width;
        }

        public static ScaledArea GetHudArea(Rect area)
        {
            // Only areas wider than they are tall are scaled.
            return GetScaledHudArea(area, area.Width > area.Height ? ConfigHudGeneral.Instance.EnableHudScaling : false, ConfigHudGeneral.Instance.MinHudScaleRatio, 
                ConfigHudGeneral.Instance.HudAreaGapX, ConfigHudGeneral.Instance.HudAreaGapY);
        }

        public static ScaledArea GetScaledHudArea(Rect area, bool scalingEnabled, double minScaleRatio, double gapX, double gapY)
        {
            if (!scalingEnabled)
            {
                ScaledArea unscaled = new ScaledArea();
                unscaled.MarginX = gapX;
                unscaled.MarginY = gapY;
                // Without scaling, the area grows by the gap on each side: 100×50 at (10,10) with
                // gaps of 5 and 3 becomes (5,7,110,56).
                unscaled.PrescaledArea = new Rect(area.Left - gapX, area.Top - gapY, area.Width + 2.0 * gapX, area.Height + 2.0 * gapY);
                return unscaled;
            }
            ScaledArea scaled = new ScaledArea();
            // The scale never drops below minScaleRatio. Once it is floored, the width becomes the
            // area width divided by the scale: an area 396 wide with a floor of 0.6 gives 660,
            // centred on the area.
            scaled.ScaleX = Math.Max(minScaleRatio, area.Width / DesignSize.Width);
            scaled.ScaleY = Math.Max(minScaleRatio, area.Height / DesignSize.Height);
            scaled.MarginX = area.Width / DesignSize.Width / scaled.ScaleX * gapX;
            scaled.MarginY = area.Height / DesignSize.Height / scaled.ScaleY * gapY;
            double width = area.Width / DesignSize.Width / scaled.ScaleX * DesignSize.Width;
            double height = area.Height / DesignSize.Height / scaled.ScaleY * DesignSize.Height;
            scaled.PrescaledArea = new Rect(area.Center().X - scaled.MarginX - width / 2.0, area.Center().Y - scaled.MarginY - height / 2.0, width + 2.0 * scaled.MarginX, height + 2.0 * scaled.MarginY);
            return scaled;
        }
    }
}
