using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Hud
{
    /// <summary>
    /// A stat item of a table HUD was dragged; the other HUDs shift the same item and the position is saved.
    /// </summary>
    public class StatPageItemMovedInHud : CompositePresentationEvent<StatPageItemMovedMessage>
    {
    }
}
