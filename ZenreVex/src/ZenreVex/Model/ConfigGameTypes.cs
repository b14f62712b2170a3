using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ProtoBuf;
using ZenreVex.Config;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
    /// <summary>
    /// The game type profiles stats are grouped by, stored at Config\GameTypes.cg. A profile is a
    /// subtype of another when its range lies inside the other's.
    /// </summary>
    [ProtoContract]
    public class ConfigGameTypes : SingleFileObject<ConfigGameTypes>, IHasDefault<ConfigGameTypes>
    {
        private static ConfigGameTypes instance;

        public static ConfigGameTypes I => instance ?? (instance = new ConfigGameTypes().Load());

        [ProtoMember(1)]
        public List<GameTypeProfile> GameTypeProfiles = new List<GameTypeProfile>();

        public ConfigGameTypes() : base(new SaveLoadObjectProto(), $@"{Directories.Config}\GameTypes.cg") { }

        /// <summary>
        /// A file that is missing or holds no profile gives the default profiles.
        /// </summary>
        public override ConfigGameTypes Load()
        {
            ConfigGameTypes loaded = base.Load();
            return loaded.GameTypeProfiles.Count == 0 ? Default() : loaded;
        }

        public IEnumerable<GameTypeProfile> CashGameTypes => GameTypeProfiles.Where(h => h.GameTypesRange.IsCash);

        public GameTypeProfile FindGameTypeProfile(int id) => GameTypeProfiles.FirstOrDefault(h => h.Id == id);

        public GameTypeProfile GetGameTypeProfileOrThrow(int id) =>
            FindGameTypeProfile(id) ?? throw new InvalidOperationException("No gametype with id = " + id);

        public bool IsGameTypeIdValid(int id) => FindGameTypeProfile(id) != null;

        /// <summary>
        /// The other profiles whose range lies inside the given profile's range.
        /// </summary>
        public IEnumerable<GameTypeProfile> GetSubtypes(GameTypeProfile gameType) =>
            GameTypeProfiles.Where(h => h.Id != gameType.Id && h.GameTypesRange.IsSubtypeOf(gameType.GameTypesRange));

        /// <summary>
        /// The ranges of the other profiles that contain the given range.
        /// </summary>
        public IEnumerable<GameTypesRange> GetParentGametypes(GameTypesRange gameType) =>
            GameTypeProfiles.Select(h => h.GameTypesRange).Where(h => !h.Equals(gameType) && gameType.IsSubtypeOf(h));

        /// <summary>
        /// A new profile with an id no other profile has.
        /// </summary>
        public GameTypeProfile NewGameTypeOptionUniqueId() =>
            new GameTypeProfile { Id = IdHelper.GenerateUniqueShortId(GameTypeProfiles.Select(h => h.Id).ToList()) };

        /// <summary>
        /// Cash and tournament profiles for no-limit hold'em and pot-limit Omaha, pot-limit five-card
        /// Omaha cash and short deck cash.
        /// </summary>
        public ConfigGameTypes Default()
        {
            var config = new ConfigGameTypes();
            config.GameTypeProfiles.Add(Profile(1, "NL Hold'em Cash", range => range.IsNoLimit = true));
            config.GameTypeProfiles.Add(Profile(2, "NL Hold'em Tournaments", range => { range.IsNoLimit = true; range.IsCash = false; range.IsTourney = true; }));
            config.GameTypeProfiles.Add(Profile(3, "PL Omaha Cash", range => { range.IsTexasHoldem = false; range.IsOmaha = true; range.IsPotLimit = true; }));
            config.GameTypeProfiles.Add(Profile(4, "PL Omaha Tournaments", range => { range.IsTexasHoldem = false; range.IsOmaha = true; range.IsPotLimit = true; range.IsCash = false; range.IsTourney = true; }));
            config.GameTypeProfiles.Add(Profile(5, "PL Omaha-5 Cash", range => { range.IsTexasHoldem = false; range.IsOmahaFive = true; range.IsPotLimit = true; }));
            config.GameTypeProfiles.Add(Profile(6, "Short Deck Cash", range => { range.IsTexasHoldem = false; range.IsShortDeckFamily = true; }));
            return config;
        }

        private static GameTypeProfile Profile(int id, string name, Action<GameTypesRange> setRange)
        {
            var range = new GameTypesRange { IsNoLimitOrPotLimit = false };
            setRange(range);
            return new GameTypeProfile { Id = id, Name = name, GameTypesRange = range };
        }
    }
}
