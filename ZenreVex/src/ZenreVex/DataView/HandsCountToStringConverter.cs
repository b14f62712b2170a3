/*
 * Turns a hand count into a label. Exactly one gives "1" and the singular resource word; any other
 * count, zero included, gets comma grouping and the plural word.
 */
using System;
using System.Globalization;
using ZenreVex.Poker;
using ZenreVex.Properties;
using Common;

namespace ZenreVex.DataView
{
    public class HandsCountToStringConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var hands = (int) value;
            if (hands == 1)
                return "1 " + ZenreVex.Properties.Common.Hand;

            return hands.ToStringWithComma() + " " + ZenreVex.Properties.Common.Hands;
        }
    }
}
