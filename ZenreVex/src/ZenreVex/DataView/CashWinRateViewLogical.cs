/*
 * Shows a player's cash win rate as text with one decimal place. It reads from the custom-filter
 * data when that filter is on and from the player's statistics otherwise. The text colour comes
 * from the sign of the value or from configured colour ranges, and the cell is dimmed when there
 * is no value or the sample of hands is small.
 */
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using Placeholders;
using ZenreVex.Config;

namespace ZenreVex.DataView
{
    public class CashWinRateViewLogical : TextCellContentViewLogical
    {
        private const double minHandCountToPayAttentionToSampleSize = 10;
        public string PositiveColor = "Green";
        public string NegativeColor = "Red";


        public CashWinRateViewLogical(CashWinRateCellContent cashWinRateCellContent, StatisticsViewData data, ViewState context)
            :base(cashWinRateCellContent, data, context)
        {
            int handsCount;
            double? result;
            if (context.GetUseCustomFilter())
            {
                result = data.GameTypeStatData?.WinRate;
                handsCount = data.GameTypeStatData?.HandsCount ?? 0;
            }
            else
            {
                result = data.Psd.GetCashWinRate(out handsCount);
            }
            // The invariant culture always gives a '.' decimal separator. For example, 3.456 is
            // rounded to 3.5.
            Text = result?.Rounded(1).ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "--";
            FontOptions = (cashWinRateCellContent.FontOptions ?? FontOptions.Default).Clone();
            // A missing value counts as positive here. It is dimmed further down.
            FontOptions.Foreground = result >= 0 || result == null
                ? PositiveColor
                : NegativeColor;

            // Colour ranges are used only when ColorRangesDependancyId is 0 and a value exists.
            // They override the sign colour and fall back to the default foreground when GetColor
            // gives null.
            if (cashWinRateCellContent.ColorRangesDependancyId == 0 && result != null)
            {
                if (cashWinRateCellContent.ColorRanges?.Count > 0)
                {
                    FontOptions.Foreground = ColorRangesHelper.GetColor(cashWinRateCellContent.ColorRanges, result) ?? FontOptions.Default.Foreground;
                }
            }
            // The hand threshold is MaxOppsToEnableStatOpacity times 10. For example, a setting of
            // 30 dims any rate based on fewer than 300 hands.
            if (!result.HasValue || handsCount < ConfigDataViewGeneral.Instance.MaxOppsToEnableStatOpacity * minHandCountToPayAttentionToSampleSize)
            {
                Opacity = ConfigDataViewGeneral.Instance.StatOpacityInCaseOfSmallSample;
            }
        }

        public override FrameworkElement GetRootView()
        {
            var res = base.GetRootView();
            res.ToolTip = "Cash Win Rate (bb/100)";
            return res;
        }
    }
}
