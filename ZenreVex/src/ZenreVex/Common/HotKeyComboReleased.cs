using Microsoft.Practices.Prism.Events;
using ZenreVex.Model;

namespace ZenreVex.Events.HotKeyEvents
{
    /// <summary>
    /// Published by SystemWideHotKeyMonitor when a monitored hotkey combo is released.
    /// </summary>
    public class HotKeyComboReleased : CompositePresentationEvent<HotKeyCombo>
    {
    }
}
