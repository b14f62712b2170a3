using System.Windows;
using ZenreVex.Parsers;

namespace ZenreVex.Hud
{
    /// <summary>
    /// The dragged showdown board and its shift as a fraction of the HUD frame.
    /// </summary>
    public class ShowdownBoardMovedMessage
    {
        public ShowdownBoardView SenderLogical;
        public Point delta;
    }
}
