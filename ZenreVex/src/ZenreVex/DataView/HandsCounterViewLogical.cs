/*
 * Wraps a hands counter cell's content, statistics data and view state, copies the cell's
 * alignment when constructed, and builds the real view from these each time the root view is
 * requested.
 */
using System.Windows;

using Common;

using ZenreVex.Model;

using h2ncoreNet;

using Placeholders;

namespace ZenreVex.DataView
{
    /// <summary>
    ///     Handles display of player's view.
    /// </summary>
    public class HandsCounterViewLogical : FrameworkElementLogical
    {
        private readonly HandsCounterCellContent _handsCounter;
        private readonly StatisticsViewData _data;
        private readonly ViewState _context;

        public HandsCounterViewLogical(HandsCounterCellContent handsCounter, StatisticsViewData data, ViewState context)
        {
            _handsCounter = handsCounter;
            _data = data;
            _context = context;
            VerticalAlignment = handsCounter.VerticalAlignment;
            HorizontalAlignment = handsCounter.HorizontalAlignment;
        }

        /// <summary>
        /// Each call creates a new view with a minimum width of 15 and passes it through
        /// SetProperties.
        /// </summary>
        public override FrameworkElement GetRootView() => SetProperties(new HandsCounterManualView(_handsCounter, _data, _context) { MinWidth = 15 });
    }
}
