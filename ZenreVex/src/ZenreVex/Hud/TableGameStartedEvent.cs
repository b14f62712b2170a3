using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Hud
{
    /// <summary>
    /// Published once per game number when the first data of a new game reaches the HUD.
    /// </summary>
    public class TableGameStartedEvent : CompositePresentationEvent<TableGameStartedArgs>
    {
    }
}
