using System.Windows;
using Placeholders;
using ZenreVex.DataView;
using ZenreVex.Model;

namespace ZenreVex.Hud
{
    /// <summary>
    /// The popup of one stat (filter) for a player, opened from a panel built in code: after the
    /// hover delay, or on a click when showOnClick is set.
    /// </summary>
    public class StatPopup
    {
        public readonly Filter Filter;
        public readonly StatisticsViewData Data;
        public readonly ViewState Context;
        public readonly int HoverDelayMs;
        public readonly bool ShowOnClick;

        public StatPopup(Filter filter, StatisticsViewData data, ViewState context, int hoverDelayMs, bool showOnClick)
        {
            Filter = filter;
            Data = data;
            Context = context;
            HoverDelayMs = hoverDelayMs;
            ShowOnClick = showOnClick;
        }

        /// <summary>
        /// The same window a stat cell of the filter opens; null when there is no stat data.
        /// </summary>
        public Window CreateWindow()
        {
            return StatPopupFactory.CreateStatPopup(new StatCellContent(Filter.Id), Data, Context);
        }
    }
}
