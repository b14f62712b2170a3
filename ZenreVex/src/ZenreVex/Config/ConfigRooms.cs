using System.Collections.Generic;
using System.Linq;
using Common;
using ProtoBuf;
using ZenreVex.Poker;

namespace ZenreVex.Config
{
    /// <summary>
    /// Per-room options (hero name, preferred seats, time shift, live hands folder), stored at
    /// Config\Rooms.cg. A room without an entry uses the defaults.
    /// </summary>
    [ProtoContract]
    public class ConfigRooms : SingleFileObject<ConfigRooms>
    {
        private static ConfigRooms instance;

        public static ConfigRooms Instance => instance ?? (instance = new ConfigRooms().Load());

        [ProtoMember(1)]
        public List<RoomOptions> RoomsOptions = new List<RoomOptions>();

        public ConfigRooms() : base(new SaveLoadObjectProto(), $@"{Directories.Config}\Rooms.cg") { }

        /// <summary>
        /// iPoker shows the hero at the bottom seat: seat 1 for every table size.
        /// </summary>
        public static List<PreferedSeatOption> DefaultPreferedSeatsIPoker =>
            new[] { 2, 3, 4, 5, 6, 7, 8, 9, 10 }.Select(tableSize => new PreferedSeatOption(tableSize, 1)).ToList();

        private RoomOptions Find(Rooms room) => RoomsOptions.FirstOrDefault(h => h.Room == room);

        /// <summary>
        /// 0 means no preferred seat, so seats are not shifted.
        /// </summary>
        public int GetPreferedSeat(int tableSize, Rooms room)
        {
            RoomOptions options = Find(room);
            return options == null || options.SeatOptions.Count == 0 ? 0 : options.GetPreferedSeat(tableSize);
        }

        public int GetPreferedSeatInReplayer(int tableSize, Rooms room) => GetPreferedSeat(tableSize, room);

        public void SetPreferredSeat(Rooms room, int tableSize, int preferedSeat)
        {
            RoomOptions options = Find(room);
            if (options == null)
                RoomsOptions.Add(options = new RoomOptions { Room = room });

            PreferedSeatOption seatOption = options.SeatOptions.FirstOrDefault(s => s.TableSize == tableSize);
            if (seatOption == null)
                options.SeatOptions.Add(new PreferedSeatOption(tableSize, preferedSeat));
            else
                seatOption.PreferedSeat = preferedSeat;
        }

        public string GetHeroname(Rooms room) => Find(room)?.HeroName;

        public int? GetCustomTimeShiftHours(Rooms room) => Find(room)?.CustomTimeZoneShiftHrs;

        /// <summary>
        /// The room's own folder, or LiveHands\&lt;room&gt; under the working directory.
        /// </summary>
        public string GetLiveHandsSavingDirectory(Rooms room) =>
            Find(room)?.LiveHandsSavingDirectory ?? $@"{Directories.Root}\LiveHands\{room}";
    }
}
