using HandModels;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Wraps a hand for the bindings of a hands grid row.
    /// </summary>
    public class HandBindingProxy
    {
        public HandBindingProxy(HandRecord hand)
        {
            Hand = hand;
        }

        public HandRecord Hand { get; }
    }
}
