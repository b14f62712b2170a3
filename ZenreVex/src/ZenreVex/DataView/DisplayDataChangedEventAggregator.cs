/*
 * Narrows the player data aggregator to display data. Subscriptions and publications both use id 0
 * and no game type range, so listeners are matched by player alone.
 */
using System;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public class DisplayDataChangedEventAggregator : PlayerDataEventAggregator<PlayerDynamicDisplayData>
    {
        public void Subscribe(NicknameRoom player, Action<PlayerDynamicDisplayData> action)
        {
            base.Subscribe(0, player, (GameTypesRange)null, action);
        }

        public void Publish(PlayerDynamicDisplayData playerDynamicDisplayData)
        {
            // The player inside the data selects the subscribers, so it must equal the
            // NicknameRoom given to Subscribe.
            OnDataChanged(playerDynamicDisplayData.Player, 0, (GameTypesRange)null, playerDynamicDisplayData);
        }
    }
}
