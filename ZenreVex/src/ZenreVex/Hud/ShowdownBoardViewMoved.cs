using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Hud
{
    /// <summary>
    /// The last-showdown board of a HUD was dragged; the position is shared and saved.
    /// </summary>
    public class ShowdownBoardViewMoved : CompositePresentationEvent<ShowdownBoardMovedMessage>
    {
    }
}
