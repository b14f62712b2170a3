using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Input;
using ZenreVex.Model;

namespace ZenreVex.Common
{
    /// <summary>
    /// The hot key combos of the HUD shown on each table. A key press belongs to a table when that
    /// table is the foreground window and one of its combos uses the key with the pressed
    /// modifiers; such a key is not passed on to the poker client.
    /// </summary>
    public class TableHudHotKeyMonitor
    {
        private readonly Dictionary<IntPtr, List<HotKeyCombo>> monitoredTables = new Dictionary<IntPtr, List<HotKeyCombo>>();

        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        public void AddTableToMonitoring(IntPtr tableHwnd, IEnumerable<HotKeyCombo> combos)
        {
            var list = combos.Where(c => c != null && !c.IsEmpty).ToList();
            lock (monitoredTables)
            {
                if (list.Count == 0)
                    monitoredTables.Remove(tableHwnd);
                else
                    monitoredTables[tableHwnd] = list;
            }
        }

        public void RemoveTableFromMonitoring(IntPtr tableHwnd)
        {
            lock (monitoredTables)
            {
                monitoredTables.Remove(tableHwnd);
            }
        }

        /// <summary>
        /// The foreground window when it is a monitored table, else IntPtr.Zero.
        /// </summary>
        public IntPtr GetTableHwnRelevantToHotKey()
        {
            IntPtr foreground = GetForegroundWindow();
            lock (monitoredTables)
            {
                return monitoredTables.ContainsKey(foreground) ? foreground : IntPtr.Zero;
            }
        }

        public bool IsPartOfMonitoredHotKeyCombo(ModifierKeys modifiers, Key key)
        {
            IntPtr table = GetTableHwnRelevantToHotKey();
            lock (monitoredTables)
            {
                return monitoredTables.TryGetValue(table, out var combos)
                    && combos.Any(c => c.Modifiers == modifiers && c.KeysSet.Contains(key));
            }
        }
    }
}
