using System.Collections.Generic;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    /// <summary>
    /// Tells regulars from fish by the players' base stats and the game type's FishRegOption: a
    /// regular has at least MinHandsCountToBeReg hands and VPIP, PFR, limp and VPIP-PFR inside
    /// their ranges. Answers are cached per player and game type until RemoveFromCache.
    /// </summary>
    public class RegHelper : IRegHelper
    {
        private static readonly FishRegOption DefaultOption = new FishRegOption();

        private readonly Dictionary<NicknameRoom, Dictionary<int, bool>> _cache = new Dictionary<NicknameRoom, Dictionary<int, bool>>();

        private PlayersBaseStatsRepository BaseStatsRepository => Workflow.Get<PlayersBaseStatsRepository>();

        public bool IsReg(string nickname, Rooms room, GameTypeProfile gameTypeProfile)
        {
            var player = nickname.ToNicknameRoom(room);
            var profileId = gameTypeProfile?.Id ?? 0;
            lock (_cache)
            {
                Dictionary<int, bool> byProfile;
                bool isReg;
                if (_cache.TryGetValue(player, out byProfile) && byProfile.TryGetValue(profileId, out isReg))
                    return isReg;
            }

            var result = IsReg(BaseStatsRepository?.Get(nickname, room), gameTypeProfile);
            lock (_cache)
                _cache.GetOrCreate(player)[profileId] = result;
            return result;
        }

        public bool IsReg(int aliasId, GameTypeProfile gameTypeProfile)
        {
            var alias = aliasId.FindEntity<PlayerAlias>();
            if (alias == null)
                return false;
            return IsReg(AliasHelper.GetAliasBaseStats(alias.Players, BaseStatsRepository), gameTypeProfile);
        }

        public void RemoveFromCache(NicknameRoom player)
        {
            lock (_cache)
                _cache.Remove(player);
        }

        private static bool IsReg(BaseStats stats, GameTypeProfile gameTypeProfile)
        {
            var option = gameTypeProfile?.FishRegOption ?? DefaultOption;
            if (stats == null || stats.Hands < option.MinHandsCountToBeReg)
                return false;

            return option.VpipRange.Contains(stats.Vpip) &&
                   option.PfrRange.Contains(stats.Pfr) &&
                   option.LimpRange.Contains(stats.Limp) &&
                   option.VpipPfrDifference.Contains(stats.Vpip - stats.Pfr);
        }
    }
}
