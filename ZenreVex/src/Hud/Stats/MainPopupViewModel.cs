using Common;
using Placeholders;
using ZenreVex.DataView;

namespace Hud.Stats
{
    /// <summary>
    /// What the main popup shows: the player's statistics and the HUD state it was opened from.
    /// </summary>
    public class MainPopupViewModel : ObservableObject
    {
        public StatisticsViewData Data { get; }
        public ViewState Context { get; }

        public MainPopupViewModel(StatisticsViewData data, ViewState context)
        {
            Data = data;
            Context = context;
        }
    }
}
