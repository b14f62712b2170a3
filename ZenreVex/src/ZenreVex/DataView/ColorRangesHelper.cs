/*
 * Maps a statistic value to the color of the first range that contains it. When ranges overlap,
 * list order decides which one wins. Null comes back when the value is null or no range matches.
 */
using System;
using System.Collections.Generic;
using ZenreVex.Model;
using System.Windows.Media;
using Settings = ZenreVex.Config.ConfigPopupDataView;
using System.Linq;
using System.Windows;
using Common;
using System.Windows.Controls;

namespace ZenreVex.DataView
{
    public class ColorRangesHelper
    {
        public static string GetColor(List<ColorRange> colorRanges, double? statValue)
        {
            if (statValue == null)
            {
                return null;
            }

            var appliedRange = colorRanges.FirstOrDefault(range => range.Range.Contains(statValue.Value));

            return appliedRange?.Color;
        }
    }
}
