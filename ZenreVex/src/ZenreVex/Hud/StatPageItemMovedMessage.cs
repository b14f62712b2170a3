using System.Windows;
using ZenreVex.DataView;

namespace ZenreVex.Hud
{
    /// <summary>
    /// The dragged stat item and its shift as a fraction of the HUD area.
    /// </summary>
    public class StatPageItemMovedMessage
    {
        public StatPageItemViewLogical Sender;
        public Point Delta;
    }
}
