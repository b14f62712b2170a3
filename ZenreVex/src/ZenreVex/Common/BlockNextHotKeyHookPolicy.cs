/*
 * Decides whether the next key hook event is blocked: only a non-modifier key with a table handle
 * from the monitor, and then only if the monitor places it in a monitored combo.
 */
using Common;
using System;
using System.Windows.Input;

namespace ZenreVex.Common
{
    public class BlockNextHotKeyHookPolicy : IBlockNextKeyHookPolicy
    {
        private TableHudHotKeyMonitor tableHudHotKeyMonitor;
        TableHudHotKeyMonitor GetTableHudHotKeyMonitor()
        {
            // Caches the monitor after the first non-null lookup; a null result is retried on
            // every call.
            return tableHudHotKeyMonitor ?? (tableHudHotKeyMonitor = Workflow.Get<TableHudHotKeyMonitor>());
        }

        public bool ToBlockNextKeyHook(ModifierKeys modifiers, Key key)
        {
            if (key == Key.None)
            {
                return false;
            }
            if (key.IsModifier())
            {
                return false;
            }
            if (this.GetTableHudHotKeyMonitor() != null)
            {
                // A zero handle blocks nothing.
                if (this.GetTableHudHotKeyMonitor().GetTableHwnRelevantToHotKey() != IntPtr.Zero)
                {
                    return this.GetTableHudHotKeyMonitor().IsPartOfMonitoredHotKeyCombo(modifiers, key);
                }
            }
            return false;
        }
    }
}
