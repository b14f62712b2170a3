/*
 * Multi-binding counterpart of the container: turns a statistics data object and a view state into
 * a built popup tree, one way only.
 */
using System;
using System.Globalization;
using System.Windows;
using Placeholders;
using Hud.Stats;

namespace ZenreVex.DataView
{
    public class StatisticsViewDataConveter : System.Windows.Data.IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Bindings must supply the data first and the context second; the direct casts rely on
            // those types.
            StatisticsViewData data = (StatisticsViewData) values[0];
            ViewState context = (ViewState) values[1];

            if (data == null || context == null)
                return null;
            if (context.PopupProfile == null)
            {
                // With no profile the result is a plain string rather than an element.
                return "No Popup Profile";
            }
            StatisticsPopupViewLogical buildable = new StatisticsPopupViewLogical(data, context,
                context.PopupProfile);
            return ManualTreeHelper.BuildVisualTree(null, buildable, null);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
