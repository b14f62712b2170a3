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
        /// The hand as its live actions stand so far.
        /// </summary>
        public static HandRecord A(HandState state) => new LiveHandConverter().Convert(state.LiveActions);
    }
}
