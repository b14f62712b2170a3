using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Common;
using ZenreVex.Model;

namespace ZenreVex.Common
{
    /// <summary>
    /// The hot key combos of the HUD shown on each table. A key press belongs to a table when that
    /// table is the foreground window and one of its combos uses the key with the pressed
    /// modifiers; such a key is not passed on to the poker client. The combos of all tables are
    /// watched through the SystemWideHotKeyMonitor, and a combo pressed or released over a table
    /// is passed on to that table's HUD through HotKeyComboPressed/HotKeyComboReleased.
    /// </summary>
    public class TableHudHotKeyMonitor : IHotKeyComboObserver
    {
        private readonly Dictionary<IntPtr, List<HotKeyCombo>> monitoredTables = new Dictionary<IntPtr, List<HotKeyCombo>>();

        /// <summary>
        /// The combos handed to the SystemWideHotKeyMonitor, one entry per distinct combo.
        /// </summary>
        private readonly List<HotKeyCombo> watchedCombos = new List<HotKeyCombo>();

        /// <summary>
        /// The table each pressed combo went to, so its release goes to the same table.
        /// </summary>
        private readonly List<(HotKeyCombo Combo, IntPtr Table)> pressedCombos = new List<(HotKeyCombo, IntPtr)>();

        public event Action<IntPtr, HotKeyCombo> HotKeyComboPressed;

        public event Action<IntPtr, HotKeyCombo> HotKeyComboReleased;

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
            UpdateWatchedCombos();
        }

        public void RemoveTableFromMonitoring(IntPtr tableHwnd)
        {
            lock (monitoredTables)
            {
                monitoredTables.Remove(tableHwnd);
            }
            UpdateWatchedCombos();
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

        public void OnSystemWideHotKeyComboPressed(HotKeyCombo hotKeyCombo)
        {
            IntPtr table = GetTableHwnRelevantToHotKey();
            lock (monitoredTables)
            {
                if (!monitoredTables.TryGetValue(table, out var combos) || !combos.Any(c => c.IsSame(hotKeyCombo)))
                    return;
                pressedCombos.Add((hotKeyCombo, table));
            }

            // The key monitor calls this on its own thread while holding its lock.
            Task.Run(() => HotKeyComboPressed?.Invoke(table, hotKeyCombo));
        }

        public void OnSystemWideHotKeyComboReleased(HotKeyCombo hotKeyCombo)
        {
            List<IntPtr> tables;
            lock (monitoredTables)
            {
                tables = pressedCombos.Where(p => p.Combo.IsSame(hotKeyCombo)).Select(p => p.Table).Distinct().ToList();
                pressedCombos.RemoveAll(p => p.Combo.IsSame(hotKeyCombo));
            }

            foreach (IntPtr table in tables)
                Task.Run(() => HotKeyComboReleased?.Invoke(table, hotKeyCombo));
        }

        /// <summary>
        /// Hands the combos now used by some table to the SystemWideHotKeyMonitor and takes back
        /// those no table uses any more. The monitor calls back under its own lock, so the
        /// monitoredTables lock is not held while calling it.
        /// </summary>
        private void UpdateWatchedCombos()
        {
            lock (watchedCombos)
            {
                var hotKeyMonitor = Workflow.Get<SystemWideHotKeyMonitor>();
                List<HotKeyCombo> used;
                lock (monitoredTables)
                    used = monitoredTables.Values.SelectMany(c => c).ToList();

                foreach (var combo in watchedCombos.Where(w => !used.Any(w.IsSame)).ToList())
                {
                    watchedCombos.Remove(combo);
                    hotKeyMonitor.RemoveHotKeyComboFromMonitoring(combo, this);
                }

                foreach (var combo in used.Where(u => !watchedCombos.Any(u.IsSame)))
                {
                    watchedCombos.Add(combo);
                    hotKeyMonitor.AddHotKeyComboToMonitor(combo, this);
                }

                hotKeyMonitor.StopOrStartIfRequired();
            }
        }
    }
}
