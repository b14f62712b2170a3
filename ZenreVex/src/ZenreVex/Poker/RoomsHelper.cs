using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using App.Choices;

namespace ZenreVex.Poker
{
    /// <summary>
    /// The rooms of the Rooms enum with their abbreviations and networks, read once from the
    /// enum's attributes.
    /// </summary>
    public static class RoomsHelper
    {
        public static readonly List<Rooms> AllRooms = Enum.GetValues(typeof(Rooms)).Cast<Rooms>().Distinct().Where(r => r != Rooms.Unrecognized).ToList();

        public static int RoomsCount => AllRooms.Count;

        public static readonly Dictionary<string, Rooms> RoomsAbbreviationsCache = AllRooms.ToDictionary(r => r.GetAbbreviation(), r => r);

        public static bool IsRoomAbbreviation(string abbreviation) => RoomsAbbreviationsCache.ContainsKey(abbreviation);

        public static Rooms RoomFromAbbreviation(string abbreviation) => RoomsAbbreviationsCache[abbreviation];

        /// <summary>
        /// A room that belongs to a network (RoomNetwork attribute) is turned into the network room;
        /// any other room stays as it is.
        /// </summary>
        public static Rooms ConvertToNetwork(this Rooms room)
        {
            var field = typeof(Rooms).GetField(room.ToString());
            return field?.GetCustomAttribute<RoomNetworkAttribute>()?.Room ?? room;
        }
    }
}
