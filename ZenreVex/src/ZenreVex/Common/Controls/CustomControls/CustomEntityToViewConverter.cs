/*
 * Turns a dialog's entity into display content. A Filter yields its description view, and a Popup
 * yields a visual tree built from a popup view. A null value stays null, and any other value
 * throws NotSupportedException.
 */
using System;
using System.Globalization;
using Common;
using ZenreVex.Model;
using System.Windows.Controls;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using Placeholders;

namespace ZenreVex.Common.Controls.CustomControls
{
    using System;
    using System.Globalization;
    using global::Common;
    using ZenreVex.Model;

    public class CustomEntityToViewConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case Filter filter:
                    return filter.GetDescriptionView(true);
                case Popup popup:
                    var grid = new Grid();
                    // The popup view is given an empty PlayerStatisticsData and a view state with
                    // secondary stats turned on.
                    StatisticsViewData svdata = new StatisticsViewData(){Psd = new PlayerStatisticsData()};
                    var view = new PopupViewLogical(popup, svdata, new ViewState(){ShowStatsSecondary = true});
                    return ManualTreeHelper.BuildVisualTree(null, view, () => false);
                case null:
                    return null;
                default:
                    throw new NotSupportedException();
            }
        }
    }
}
