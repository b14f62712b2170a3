/*
 * Keeps, per table window, the seat-indexed player names of the last imported PartyPoker hand. On
 * each auto-imported PartyPoker hand it asks GameTableRegistry which window played that game
 * number, so the registry must already have recorded that game. GetPlayerName then reads a name by
 * window and seat.
 */
using Common;
using System;
using System.Collections.Generic;
using HandModels;
using ZenreVex.Parsing;

namespace App.Hud.Display
{
    public class PlayerNameCache
    {
        private readonly Dictionary<IntPtr, string[]> namesByTable = new Dictionary<IntPtr, string[]>();
        private readonly object syncRoot = new object();
        private readonly GameTableRegistry gameTableRegistry = Workflow.Get<GameTableRegistry>();

        public PlayerNameCache()
        {
            Workflow.EventAggregator.GetEvent<ZenreVex.Import.HandAutoImported>().Subscribe(OnHandAutoImported);
        }

        public string GetPlayerName(IntPtr tableHwnd, int seatNumber)
        {
            lock (syncRoot)
            {
                var names = namesByTable.GetValue(tableHwnd);
                // A table with no stored hand, a seat past the array's end, or an empty seat all
                // give null.
                if (names != null && names.Length > seatNumber)
                {
                    return names[seatNumber];
                }
                return null;
            }
        }

        public void OnHandAutoImported(HandRecord hand)
        {
            if (hand.GetRoom() == ZenreVex.Poker.Rooms.PartyPoker)
            {
                lock (syncRoot)
                {
                    var tableHwnd = gameTableRegistry.FindTableByGame(hand.GameNumber);
                    if (tableHwnd.HasValue)
                    {
                        // The array has TableSize + 1 slots, so a seat number equal to TableSize
                        // still fits; a 6-seat table gets 7 slots.
                        var names = new string[hand.GetTableInfo().TableSize + 1];
                        foreach (var player in hand.Players)
                        {
                            names[player.SeatNumber] = player.Nickname;
                        }
                        namesByTable.AddOrSet(tableHwnd.Value, names);
                    }
                }
            }
        }
    }
}
