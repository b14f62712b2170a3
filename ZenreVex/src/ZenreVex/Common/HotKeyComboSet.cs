/*
 * Keeps a list of hot key combos that may hold duplicates, matched by IsSame rather than by
 * reference; Remove drops every match.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Model;

namespace ZenreVex.Common
{
    public class HotKeyComboSet
    {
        public List<HotKeyCombo> HotKeyCombos = new List<HotKeyCombo>();

        public bool ContainsSame(HotKeyCombo hotKeyCombo)
        {
            return HotKeyCombos.Any(h => h.IsSame(hotKeyCombo));
        }

        public void Remove(HotKeyCombo hotKeyCombo)
        {
            HotKeyCombos.RemoveAll(h => h.IsSame(hotKeyCombo));
        }
        public void RemoveFirst(HotKeyCombo hotKeyCombo)
        {
            HotKeyCombos.RemoveFirst(h => h.IsSame(hotKeyCombo));
        }
        public void Add(HotKeyCombo hotKeyCombo)
        {
            // No ContainsSame check here, so callers wanting unique combos must check first.
            HotKeyCombos.Add(hotKeyCombo);
        }
    }

}
