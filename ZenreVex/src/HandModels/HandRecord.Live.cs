using ActionFiltering;
using HandHistoryExport;
using ZenreVex.Hud;

namespace HandModels
{
    /// <summary>
    /// The part of HandRecord the live tables use: the hand built from a live hand state and the
    /// message sequence it came with. Kept apart so the hand model builds without the live layer.
    /// </summary>
    public partial class HandRecord
    {
        /// <summary>
        /// The live messages the hand was built from; set by DynamicHandBuilder.
        /// </summary>
        public DynamicMessagesSequence DynamicMessage;

        /// <summary>
        /// The hand as its live actions stand so far, begun from the state's table and players
        /// when the actions carry no start of their own.
        /// </summary>
        public static HandRecord A(HandState state)
        {
            var actions = new JalriVo.LiveActions.LiveHandActions
            {
                StartHandLive = state.LiveActions.StartHandLive ?? state.ToStartHandLive(),
                IsInitialIncompleteHand = state.LiveActions.IsInitialIncompleteHand,
                Actions = state.LiveActions.Actions,
            };
            var hand = new LiveHandConverter().Convert(new LiveActionPostProcessor().Process(actions));
            hand.TableHwnd = state.TableHandle;
            hand.SourceInfo.IsLive = true;
            hand.SourceInfo.IsPartial = !state.IsCompleted;
            return hand;
        }
    }
}
