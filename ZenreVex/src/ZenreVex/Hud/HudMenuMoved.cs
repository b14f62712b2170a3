using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Hud
{
    /// <summary>
    /// A HUD menu was dragged; the other HUDs shift the same menu and the position is saved.
    /// </summary>
    public class HudMenuMoved : CompositePresentationEvent<HudMenuMovedPayload>
    {
    }
}
