using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Whether a badge is shown on a player: its expression evaluated over the player's statistics
    /// of a game type. The states asked for are kept; when the player's statistics change they are
    /// evaluated again, and a badge that turns on or off is published (PlayerBadgeActivated /
    /// PlayerBadgeDeactivated).
    /// </summary>
    public class BadgesCache
    {
        private readonly object _lock = new object();
        private readonly Dictionary<(int BadgeId, PlayerAliasKey Player, int GameTypeId), bool> _states =
            new Dictionary<(int, PlayerAliasKey, int), bool>();

        public BadgesCache()
        {
            Workflow.EventAggregator.GetEvent<PsdChanged>().Subscribe(OnPsdChanged);
        }

        public bool IsBadgeActive(int badgeId, PlayerAliasKey player, int gameTypeId)
        {
            lock (_lock)
            {
                var key = (badgeId, player, gameTypeId);
                if (!_states.TryGetValue(key, out var isActive))
                    _states[key] = isActive = Evaluate(badgeId, player, gameTypeId);
                return isActive;
            }
        }

        private void OnPsdChanged(PsdChangedEventArgs args)
        {
            if (args.GameTypeProfile == null)
                return;
            var changed = new List<(int BadgeId, bool IsActive)>();
            lock (_lock)
            {
                foreach (var key in _states.Keys.Where(k => k.Player.Equals(args.PlayerAliasKey) && k.GameTypeId == args.GameTypeProfile.Id).ToList())
                {
                    var isActive = Evaluate(key.BadgeId, key.Player, key.GameTypeId);
                    if (isActive != _states[key])
                    {
                        _states[key] = isActive;
                        changed.Add((key.BadgeId, isActive));
                    }
                }
            }

            // Published outside the lock, so subscribers may ask the cache again.
            foreach (var (badgeId, isActive) in changed)
            {
                var eventArgs = new PlayersBadgeEventArgs(args.PlayerAliasKey, badgeId, args.GameTypeProfile);
                if (isActive)
                    Workflow.EventAggregator.GetEvent<PlayerBadgeActivated>().Publish(eventArgs);
                else
                    Workflow.EventAggregator.GetEvent<PlayerBadgeDeactivated>().Publish(eventArgs);
            }
        }

        private static bool Evaluate(int badgeId, PlayerAliasKey player, int gameTypeId)
        {
            var badge = badgeId.FindEntity<Badge>();
            var gameTypeStatData = PsdCacheHelper.GetPsd(player)?.GetGameTypeDataFull(gameTypeId);
            if (badge == null || gameTypeStatData == null)
                return false;
            return ExpressionHelper.TryEvaluate(badge.StatisticalExpression, gameTypeStatData) is bool result && result;
        }
    }
}
