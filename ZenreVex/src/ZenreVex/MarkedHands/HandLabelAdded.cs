using Microsoft.Practices.Prism.Events;

namespace ZenreVex.MarkedHands
{
    /// <summary>
    /// Published after a label is put on a hand.
    /// </summary>
    public class HandLabelAdded : CompositePresentationEvent<RemarkedHand>
    {
    }
}
