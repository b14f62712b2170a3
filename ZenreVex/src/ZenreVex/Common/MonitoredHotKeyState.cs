using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Model;

namespace ZenreVex.Common
{
    /// <summary>
    /// A hotkey combo watched by SystemWideHotKeyMonitor for one observer: the keys of it pressed
    /// lately, and whether the combo counts as pressed.
    /// </summary>
    public class MonitoredHotKeyState
    {
        public HotKeyCombo HotKeyCombo;

        public IHotKeyComboObserver Observer;

        public List<PressedKeyState> PressedKeys = new List<PressedKeyState>();

        public bool IsPressed;

        public PressedKeyState LastPressedKey => PressedKeys.OrderByDescending(k => k.LastPressedTime).FirstOrDefault();

        public bool IsAnyKeyPressed(DateTime since) => PressedKeys.Any(k => k.LastPressedTime >= since);

        /// <summary>
        /// Every key of the combo was pressed between from and to.
        /// </summary>
        public bool AllKeysArePressed(DateTime from, DateTime to)
        {
            return HotKeyCombo.KeysSet.Keys.All(key => PressedKeys.Any(k => k.Key == key && k.LastPressedTime >= from && k.LastPressedTime <= to));
        }

        /// <summary>
        /// The two combos share a key.
        /// </summary>
        public bool IntersectsWith(MonitoredHotKeyState other)
        {
            return HotKeyCombo.KeysSet.Keys.Any(other.HotKeyCombo.KeysSet.Contains);
        }
    }
}
