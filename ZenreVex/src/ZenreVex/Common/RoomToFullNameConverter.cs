/*
 * A one-way markup converter that shows a Rooms value as the name returned by
 * RoomAttributeExtensions.GetName.
 */
using System;
using System.Globalization;
using App.Choices;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.Common {
    public class RoomToFullNameConverter : MarkupConverter {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            // The value is unboxed directly, so a null or a boxed value of an unrelated type
            // throws instead of producing a fallback.
            return RoomAttributeExtensions.GetName((Rooms)value);
        }
    }
}
