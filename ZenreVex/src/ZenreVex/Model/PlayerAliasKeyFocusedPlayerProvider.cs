/*
 * Picks which of a key's players a given hand concerns, using a player list fixed when the
 * provider is built.
 */
using ZenreVex.DataView.HandList;
using ZenreVex.Poker;
using HandModels;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Model
{
    public class PlayerAliasKeyFocusedPlayerProvider : IFocusedPlayerProvider
    {
        public PlayerAliasKey PlayerAliasKey { get; private set; }
        private readonly List<NicknameRoom> playerNicknameRooms;

        public PlayerAliasKeyFocusedPlayerProvider(PlayerAliasKey playerAliasKey)
        {
            this.PlayerAliasKey = playerAliasKey;
            if (playerAliasKey.IsAlias)
            {
                // ToList copies the alias members, so later changes to the alias are not seen
                // here; a missing alias makes AliasUncached throw.
                this.playerNicknameRooms = playerAliasKey.AliasUncached!.Players.ToList();
            }
            else
            {
                this.playerNicknameRooms = new List<NicknameRoom>()
                {
                    playerAliasKey.SinglePlayer
                };
            }
        }

        public NicknameRoom GetFocusedPlayer(HandRecord hand)
        {
            // Returns the first stored player whose Room equals hand.a() and whose Nickname
            // appears in hand.N, or the default value when none match.
            return this.playerNicknameRooms.FirstOrDefault(h => 
                h.Room == hand.a()
                && hand.N.Any(player => player.Nickname == h.Nickname)
            );
        }
    }
}
