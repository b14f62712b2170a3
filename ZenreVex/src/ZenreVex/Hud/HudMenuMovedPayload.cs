using System.Windows;
using ZenreVex.Parsers;

namespace ZenreVex.Hud
{
    /// <summary>
    /// The dragged HUD menu and its shift as a fraction of the table window.
    /// </summary>
    public class HudMenuMovedPayload
    {
        public HudMenuPresenter Presenter;
        public Point Position;
    }
}
