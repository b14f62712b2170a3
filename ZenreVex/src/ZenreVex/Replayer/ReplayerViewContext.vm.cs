/*
 * Carries the hand list and preloaded hands for the replayer, both fetched from an optional
 * provider for the current hand; with no provider, both stay null.
 */
using System.Collections.Generic;
using ZenreVex.DataView;
using ZenreVex.DataView.Controls;

namespace ZenreVex.Replayer
{
    public class ReplayerViewContext
    {
        public List<HandIdViewProps> Hands;
        public List<HandViewProps> LoadedHands;
        public bool IsEditorsPreview = false;
        public ReplayerViewContext()
        {
        }
        public ReplayerViewContext(IReplayerHandListProvider provider, HandViewProps currentHand)
        {
            Hands = provider?.GetReplayerHandList(currentHand.Hand);
            LoadedHands = provider?.GetReplayerInitialHands(currentHand.Hand);
        }
    }
}
