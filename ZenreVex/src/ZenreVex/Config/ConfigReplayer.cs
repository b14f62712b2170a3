using System.Collections.Generic;
using Common;
using ProtoBuf;
using ZenreVex.Poker;
using ZenreVex.Replayer;

namespace ZenreVex.Config
{
    /// <summary>
    /// Replayer options and the theme chosen per room, stored at Config\Replayer.cg.
    /// </summary>
    [ProtoContract]
    public class ConfigReplayer : SingleFileObject<ConfigReplayer>
    {
        private static ConfigReplayer instance;

        public static ConfigReplayer I => instance ?? (instance = new ConfigReplayer().Load());

        public static ConfigReplayer Instance => I;

        [ProtoMember(1, IsRequired = true)]
        public bool ShowOpponentsCards;
        [ProtoMember(2, IsRequired = true)]
        public bool ShowHerosCards = true;
        [ProtoMember(3, IsRequired = true)]
        public bool ShowBbsInsteadOfAmounts;
        [ProtoMember(4, IsRequired = true)]
        public int AutoPlayActionIntervalMs = 1000;
        [ProtoMember(5, IsRequired = true)]
        public bool SynscronizeHUDWithRealGame = true;
        [ProtoMember(6, IsRequired = true)]
        public bool ReplayerAlwaysOnTop;
        [ProtoMember(7, IsRequired = true)]
        public double ReplayerWidth = 792;
        [ProtoMember(8, IsRequired = true)]
        public double MiniReplayerWidth = 400;

        /// <summary>
        /// The theme (ReplayerProfile.RootDir) the user picked for each room.
        /// </summary>
        [ProtoMember(9)]
        public Dictionary<Rooms, string> ReplayersForRooms = new Dictionary<Rooms, string>();

        public ConfigReplayer() : base(new SaveLoadObjectProto(), $@"{Directories.Config}\Replayer.cg") { }

        /// <summary>
        /// The room's chosen theme, or the first built-in theme when none is chosen or it is gone.
        /// </summary>
        public ReplayerProfile GetReplayerProfile(Rooms room)
        {
            string rootDir;
            return (ReplayersForRooms.TryGetValue(room, out rootDir) ? ReplayerProfileRepository.GetReplayerProfile(rootDir) : null)
                   ?? ReplayerProfileRepository.DefaultProfiles[0];
        }
    }
}
