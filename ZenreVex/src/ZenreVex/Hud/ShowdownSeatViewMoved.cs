using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Hud
{
    /// <summary>
    /// The last-showdown cards of a seat were dragged; the position is shared and saved.
    /// </summary>
    public class ShowdownSeatViewMoved : CompositePresentationEvent<ShowdownSeatMovedMessage>
    {
    }
}
