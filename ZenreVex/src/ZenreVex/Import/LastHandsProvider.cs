using System.Collections.Generic;
using System.Linq;
using Common;
using HandModels;
using Npgsql;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Import
{
    /// <summary>
    /// A player's (or an alias's players') latest hands from the handhistory table, newest first.
    /// </summary>
    public class LastHandsProvider : ILastHandsProvider
    {
        public IEnumerable<HandRecord> GetLastHands(PlayerAliasKey player, int limit = int.MaxValue)
        {
            return GetLastHands(player, limit, false);
        }

        /// <summary>
        /// Only hands in which the player's pocket cards are known.
        /// </summary>
        public IEnumerable<HandRecord> GetLastHandsKnownCards(PlayerAliasKey player, int limit = int.MaxValue)
        {
            return GetLastHands(player, limit, true);
        }

        private static IEnumerable<HandRecord> GetLastHands(PlayerAliasKey key, int limit, bool knownCardsOnly)
        {
            return key.PlayersEnumerated
                .SelectMany(p => GetPlayerHands(p, limit, knownCardsOnly))
                .OrderByDescending(h => h.DatePlayed)
                .Take(limit)
                .ToList();
        }

        private static IEnumerable<HandRecord> GetPlayerHands(NicknameRoom player, int limit, bool knownCardsOnly)
        {
            var result = new List<HandRecord>();
            using (var conn = ConnectionProvider.GetOpened())
            using (var cmd = new NpgsqlCommand("SELECT hh_id, room_id, hh FROM handhistory WHERE room_id = @room AND strpos(hh, @nickname) > 0 ORDER BY date_played DESC", conn))
            {
                cmd.Parameters.AddWithValue("room", (short)player.Room);
                cmd.Parameters.AddWithValue("nickname", player.Nickname);
                using (var reader = cmd.ExecuteReader())
                {
                    while (result.Count < limit && reader.Read())
                    {
                        var hand = HandRecord.Parse(reader.GetInt32(0), player.Room, reader.GetString(2));
                        var playerInHand = hand?.Players.FirstOrDefault(p => p.Nickname == player.Nickname);
                        if (playerInHand != null && (!knownCardsOnly || playerInHand.HasPocketCards))
                            result.Add(hand);
                    }
                }
            }
            return result;
        }
    }
}
