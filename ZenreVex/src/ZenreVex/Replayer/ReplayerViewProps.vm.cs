/*
 * Bundles the current hand with replayer options and context; Create starts a builder, and
 * Validate requires a hand before use.
 */
using System;
using ZenreVex.DataView;

namespace ZenreVex.Replayer
{
    public class ReplayerViewProps
    {
        public static ReplayerViewPropsBuilder Create(HandViewProps hand)
        {
            return new ReplayerViewPropsBuilder().Hand(hand);
        }
        public HandViewProps CurrentHand;
        public ReplayerViewOptions Options = new ReplayerViewOptions();
        public ReplayerViewContext Context = new ReplayerViewContext();
        public ReplayerViewProps()
        {
        }

        public ReplayerViewProps(HandViewProps hand)
        {
            CurrentHand = hand;
            // Builds the context from the hand's own list provider, so hand and hand.Context must
            // be non-null.
            Context = new ReplayerViewContext(hand.Context.ReplayerHandListProvider, hand);
        }


        public void Validate()
        {
            if (CurrentHand == null)
                throw new InvalidOperationException("CurrentHand can't be null");
        }
    }
}
