/*
 * Routes stack updates for one player: subscribers register by nickname and room, and
 * OnStacksizeDataChanged publishes a PlayerState under the key built from the given room. Both
 * sides pass the same fixed 0 and null arguments, so they match.
 */
using System;
using ZenreVex.Parsing;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public class PlayerStacksizeDataChangedEventAggregator : PlayerDataEventAggregator<PlayerState>
    {
        public void Subscribe(NicknameRoom player, Action<PlayerState> action)
        {
            Subscribe(0, player, null, action);
        }

        public void OnStacksizeDataChanged(PlayerState playerInHand, Rooms room)
        { 
            OnDataChanged(playerInHand.Nickname.ToNicknameRoom(room), 0, null, playerInHand);
        }
    }
}
