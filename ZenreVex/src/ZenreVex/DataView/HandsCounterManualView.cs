using System.Windows.Controls;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using Placeholders;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The number of the player's hands that hit the counter's filter, in the cell's font.
    /// </summary>
    public class HandsCounterManualView : TextBlock
    {
        public HandsCounterManualView(HandsCounterCellContent handsCounter, StatisticsViewData data, ViewState context)
        {
            var cases = data.GameTypeStatData?.GetStatData(handsCounter.FilterId)?.Cases ?? 0;
            Text = cases.ToStringWithComma();
            this.WithFontOptions(handsCounter.FontOptions ?? FontOptions.Default);
        }
    }
}
