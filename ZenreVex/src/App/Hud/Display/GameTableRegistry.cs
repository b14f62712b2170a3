/*
 * Records which game numbers were played at which table window, so that a game number can be
 * traced back to its window. The constructor subscribes to the table-game-started event and
 * registers only PartyPoker games. FindTableByGame serves lookups, and one lock guards the
 * dictionary between the event handler and callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace App.Hud.Display
{
    public class GameTableRegistry
    {
        private readonly Dictionary<IntPtr, HashSet<long>> gamesByTable = new Dictionary<IntPtr, HashSet<long>>();
        private readonly object syncRoot = new object();

        public GameTableRegistry()
        {
            Common.Workflow.EventAggregator.GetEvent<ZenreVex.Hud.TableGameStartedEvent>().Subscribe(OnTableGameDetected);
        }

        public IntPtr? FindTableByGame(long gameNumber)
        {
            IntPtr tableHwnd;
            lock (syncRoot)
            {
                // This is a linear scan. With no match, FirstOrDefault yields a default pair whose
                // key is IntPtr.Zero, which the check below turns into null.
                var entry = gamesByTable.FirstOrDefault(pair => pair.Value.Contains(gameNumber));
                tableHwnd = entry.Key;
                if (tableHwnd == IntPtr.Zero)
                {
                    return null;
                }
            }
            return tableHwnd;
        }

        public void RegisterGame(long gameNumber, IntPtr tableHwnd)
        {
            lock (syncRoot)
            {
                if (!gamesByTable.ContainsKey(tableHwnd))
                {
                    gamesByTable.Add(tableHwnd, new HashSet<long> { gameNumber });
                }
                else if (!gamesByTable[tableHwnd].Contains(gameNumber))
                {
                    gamesByTable[tableHwnd].Add(gameNumber);
                }
            }
        }

        private void OnTableGameDetected(ZenreVex.Hud.TableGameStartedArgs detected)
        {
            if (detected.Room == ZenreVex.Poker.Rooms.PartyPoker)
            {
                RegisterGame(detected.GameNumber, detected.TableHwnd);
            }
        }
    }
}
