using System.Windows;
using ZenreVex.Parsers;

namespace ZenreVex.Hud
{
    /// <summary>
    /// The dragged showdown seat view and its shift as a fraction of the HUD frame.
    /// </summary>
    public class ShowdownSeatMovedMessage
    {
        public ShowdownSeatView SenderLogical;
        public Point delta;
    }
}
