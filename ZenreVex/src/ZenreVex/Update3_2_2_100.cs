/*
 * Rewrites stored PokerStars preferred seats when any matches an old value, and sets every Winamax
 * seat option to 1.
 */
using System.Linq;
using ZenreVex.Config;
using ZenreVex.Poker;

namespace ZenreVex
{
    public class Update3_2_2_100 : IUpdateStartupHandler
    {
        public string Version => "3.2.2.100";

        public void OnUpdatedFirstRun()
        {
            // One match rewrites all three; e.g. a 6-max seat of 4 alone sets 6-max to 3, 2-max to
            // 2 and 4-max to 2.
            if (ConfigRooms.Instance.GetPreferedSeat(6, Rooms.PokerStars) == 4 || ConfigRooms.Instance.GetPreferedSeat(4, Rooms.PokerStars) == 3 || ConfigRooms.Instance.GetPreferedSeat(2, Rooms.PokerStars) == 1)
            {
                // SetPreferredSeat takes the room first, while GetPreferedSeat takes table size
                // first.
                ConfigRooms.Instance.SetPreferredSeat(Rooms.PokerStars, 6, 3);
                ConfigRooms.Instance.SetPreferredSeat(Rooms.PokerStars, 2, 2);
                ConfigRooms.Instance.SetPreferredSeat(Rooms.PokerStars, 4, 2);
                ConfigRooms.Instance.Save();
            }

            RoomOptions roomOptions = ConfigRooms.Instance.RoomsOptions.FirstOrDefault(h => h.Room == Rooms.Winamax);

            // Nothing is saved when no Winamax options exist.
            if (roomOptions != null)
            {
                roomOptions.SeatOptions.ForEach(h => h.PreferedSeat = 1);
                ConfigRooms.Instance.Save();
            }
        }
    }
}
