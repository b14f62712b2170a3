using ZenreVex.DataView.Controls;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A parsed hand to show, the player it is shown for, and how and where it is shown.
    /// </summary>
    public class HandViewProps
    {
        public HandModels.HandRecord Hand;
        public string PlayerInFocus;
        public ZenreVex.Model.FilterGroup Group;
        public HandViewContext Context = new HandViewContext();
        public HandViewOptions Options = new HandViewOptions();

        public HandViewProps()
        {
        }

        public HandViewProps(HandModels.HandRecord hand, string playerInFocus)
        {
            Hand = hand;
            PlayerInFocus = playerInFocus;
        }

        public HandViewProps WithReplayerHandListProvider(IReplayerHandListProvider provider)
        {
            Context.ReplayerHandListProvider = provider;
            return this;
        }

        public static HandViewPropsBuilder Create(HandModels.HandRecord hand) => new HandViewPropsBuilder(hand);

        /// <summary>
        /// The player the hand is shown for: the set nickname, else the one the filter detects, else
        /// the one the focused-player provider finds in this hand.
        /// </summary>
        public string ProvidePlayerInFocus()
        {
            return PlayerInFocus ?? Context.DetectPlayer(Hand) ?? Context.IFocusedPlayerProvider?.GetFocusedPlayer(Hand).Nickname;
        }
    }
}
