/*
 * Forwards each PlayerBadgeActivated event to OnDataChanged, keyed by badge id, player alias key
 * and game type range. Subscribers registered for that badge and player can then react.
 */
using ZenreVex.Database;
using static Common.Workflow;

namespace ZenreVex.DataView
{
    public class PlayerBadgeActivatedEventAggregator : PlayerDataEventAggregator
    {
        public PlayerBadgeActivatedEventAggregator()
        {
            EventAggregator.GetEvent<PlayerBadgeActivated>().Subscribe(OnPlayerBadgeOccured);
        }

        private void OnPlayerBadgeOccured(PlayersBadgeEventArgs eventArgs)
        {
            OnDataChanged(eventArgs.PlayerAliasKey, eventArgs.BadgeId, eventArgs.GameTypeProfile.GameTypesRange);
        }
    }
}
