/*
 * Remembers, per table window, the fast-game flag of the first fast hand auto-imported from it.
 * GetTrackedFlag returns that flag, or null for windows never recorded. A hand that lacks a window
 * handle first gets one from the IConverter2 service.
 */
using HandModels;
using Common;
using Common.WinApiHelper;
using System;
using System.Collections.Generic;

namespace App.Hud.Display
{
    public class TableWindowTracker
    {
        private IConverter2 handConverter = Workflow.Get<IConverter2>();

        public TableWindowTracker()
        {
            Workflow.EventAggregator.GetEvent<ZenreVex.Import.HandAutoImported>().Subscribe(OnHandAutoImported);
        }

        private Dictionary<IntPtr, bool> flagsByTable = new Dictionary<IntPtr, bool>();

        private void OnHandAutoImported(HandRecord hand)
        {
            // Only fast hands are stored, so every stored flag is true and other tables read as
            // null.
            if (hand.GetTableInfo().GameType.IsFast)
            {
                lock (flagsByTable)
                {
                    if (hand.TableHwnd == IntPtr.Zero)
                    {
                        hand.TableHwnd = handConverter.Convert(hand);
                    }
                    // The first hand per window wins. Zero handles and handles that IsWindow
                    // rejects are skipped.
                    if (hand.TableHwnd != IntPtr.Zero && !flagsByTable.ContainsKey(hand.TableHwnd) && SafeNativeMethods.IsWindow(hand.TableHwnd))
                    {
                        flagsByTable.Add(hand.TableHwnd, hand.GetTableInfo().GameType.IsFast);
                    }
                }
            }
        }

        public bool? GetTrackedFlag(IntPtr tableHwnd)
        {
            lock (flagsByTable)
            {
                bool flag;
                if (flagsByTable.TryGetValue(tableHwnd, out flag))
                {
                    return flag;
                }
                return null;
            }
        }
    }
}
