using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Hud
{
    /// <summary>
    /// Published when a side software's message sequence has been shown on its table's HUD, so the
    /// side software indicators (ActionHelperIndicatorViewModel) know it is sending.
    /// </summary>
    public class DynamicMessagesSequenceProcessed : CompositePresentationEvent<DynamicMessagesSequence>
    {
    }
}
