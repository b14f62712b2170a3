/*
 * Supplies the replayer, starting from one hand record, with both a list of hand id view props and
 * a list of initial hand view props.
 */
using System.Collections.Generic;

namespace ZenreVex.DataView.Controls
{
    public interface IReplayerHandListProvider
    {
        /// <summary>
        /// Both methods take the same hand but return different lists, one of id-level props and
        /// one of full hand view props.
        /// </summary>
        List<HandIdViewProps> GetReplayerHandList(HandModels.HandRecord hand);
        List<HandViewProps> GetReplayerInitialHands(HandModels.HandRecord hand);
    }
}
