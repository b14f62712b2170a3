/*
 * One-time migration of room seat settings and saved HUD positions. Every PokerStars seat option
 * gets preferred seat 1, the IPoker seat options are replaced by
 * ConfigRooms.DefaultPreferedSeatsIPoker, and each saved PokerStars HUD element position has its
 * seat number shifted by an amount that depends on table size. Each config object is saved after
 * its own changes.
 */
using System.Linq;
using Common;
using ZenreVex;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Hud;
using ZenreVex.Poker;

namespace ZenreVex
{
    public class Update3_3_1_7: IUpdateStartupHandler
    {
        public string Version => "3.3.1.7";

        public void OnUpdatedFirstRun()
        {
            var pokerStarsRoom = ConfigRooms.Instance.RoomsOptions.FirstOrDefault(h => h.Room == Rooms.PokerStars);
            if (pokerStarsRoom != null)
            {
                // A room with no entry is skipped, and Save is called only when the entry exists.
                pokerStarsRoom.SeatOptions.ForEach(h => h.PreferedSeat = 1);
                ConfigRooms.Instance.Save();
            }
                
            var domRro = ConfigRooms.Instance.RoomsOptions.FirstOrDefault(h => h.Room == Rooms.IPoker);
            if (domRro != null)
            {
                domRro.SeatOptions = ConfigRooms.DefaultPreferedSeatsIPoker;
                ConfigRooms.Instance.Save();
            }

            foreach(var hudElementPosition in ConfigHudPositions.Instance.HudElementPositions
                .Where(h => h.Room == Rooms.PokerStars))
            {
                // The shift equals minus (TableSize - 1) / 2 in integer division: a 6-seat table
                // gives -(5/2) = -2 and a 9-seat table gives -4. Sizes outside 2 to 10 get 0 and
                // stay where they are.
                var shiftValue = hudElementPosition.TableSize switch
                {
                    2 => 0,
                    3 => -1,
                    4 => -1,
                    5 => -2,
                    6 => -2,
                    7 => -3,
                    8 => -3,
                    9 => -4,
                    10 => -4,
                    _ => 0
                };
                hudElementPosition.SeatNmb = hudElementPosition.SeatNmb.ShiftSeatNmb(shiftValue, hudElementPosition.TableSize);
            }
            // Saved even when no PokerStars positions exist.
            ConfigHudPositions.Instance.Save();
        }
    }
}
