using System;
using App.Choices;
using ZenreVex.Asia.Config;
using ZenreVex.PokerMaster.Config;
using ZenreVex.Poker;
using System.Windows;

namespace ZenreVex.Asia.Config
{
    public interface IRoomHudOriginsConfig
    {
        Point GetHudOrigin(int tableSize, int seatNmb);
    }

    public class RoomHudOriginsConfigHelper
    {
        /// <summary>
        /// The switch below picks entries by position, so reordering this array changes which
        /// layout each room gets.
        /// </summary>
        private static IRoomHudOriginsConfig[] config = new IRoomHudOriginsConfig[]
        {
            new ConfigPokerKing(),
            new ConfigPokerMaster(),
            new ConfigPokerKingdom(),
            new ZenreVex.Asia.Config.ConfigPPPoker(),
            new ConfigFishPokers(),
            new ConfigOhPoker(),
            new ConfigOnePS(),
            new ConfigPokerClans(),
            new ConfigPokerTime(),
            new ConfigPokerBros(),
        };
        public static Point GetHudOrigin(int tableSize, int seatNmb, Rooms room)
        {
            // Rejected here for every room, including those whose configs skip this check.
            if (seatNmb > tableSize)
                throw new System.InvalidOperationException($"Invalid seatNmb = {seatNmb} for table size = {tableSize}");
            switch (room)
            {
                case Rooms.PokerKing: return config[0].GetHudOrigin(tableSize, seatNmb);
                case Rooms.PokerKingdom: return config[2].GetHudOrigin(tableSize, seatNmb);
                // KKPoker shares the PPPoker layout.
                case Rooms.PPPoker:
                case Rooms.KKPoker: return config[3].GetHudOrigin(tableSize, seatNmb);
                // PokerTime is routed to the PokerMaster layout, without the seat rotation its own
                // class applies.
                case Rooms.PokerMaster:
                case Rooms.PokerTime: return config[1].GetHudOrigin(tableSize, seatNmb);
                case Rooms.FishPokers: return config[4].GetHudOrigin(tableSize, seatNmb);
                case Rooms.OhPoker: return config[5].GetHudOrigin(tableSize, seatNmb);
                case Rooms.OnePS: return config[6].GetHudOrigin(tableSize, seatNmb);
                case Rooms.PokerClans: return config[7].GetHudOrigin(tableSize, seatNmb);
                case Rooms.PokerBROS: return config[9].GetHudOrigin(tableSize, seatNmb);

            }

            // Rooms not listed fall back to the PokerMaster layout when they are marked as having
            // a PokerMaster alternative.
            if (RoomAttributeExtensions.HasPokerMasterAlternative(room))
                return config[1].GetHudOrigin(tableSize, seatNmb);

            throw new InvalidOperationException("RoomHudOriginConfig doesn't support " + room);
        }
    }
}
