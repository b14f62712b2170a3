using System;
using System.Collections.Generic;
using Common;
using DictionaryExtensions = Common.CollectionExtentions;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Parsing;
using HandModels;

namespace App.Hud.Display
{
    /// <summary>
    /// Player statistics for one table, keyed by nickname. All access goes through _sync, but
    /// PlayersByNickname is public and can be reached without the lock.
    /// </summary>
    public class TablePlayerStats
    {
        public TableKey Table;
        public Dictionary<string, PlayerStatisticsData> PlayersByNickname = new Dictionary<string, PlayerStatisticsData>();

        private readonly object _sync = new object();
        private readonly PlayersBaseStatsRepository _baseStatsRepository = Workflow.Get<PlayersBaseStatsRepository>();

        public TablePlayerStats(TableKey table)
        {
            Table = table;
        }

        public PlayerStatisticsData GetPlayerStats(string nickname)
        {
            lock (_sync)
            {
                PlayerStatisticsData stats;
                PlayersByNickname.TryGetValue(nickname, out stats);
                return stats;
            }
        }

        public void UpdatePlayerStats(string nickname, HandFilterResult playerCheckData, HandRecord hand)
        {
            if (nickname == null)
                throw new ArgumentNullException(nameof(nickname));
            if (playerCheckData == null)
                throw new ArgumentNullException(nameof(playerCheckData));

            lock (_sync)
            {
                // The lock on _sync is re-entrant, so taking it again inside GetPlayerStats cannot
                // deadlock.
                var stats = GetPlayerStats(nickname);
                if (stats == null)
                {
                    // A new entry is created the first time a nickname is seen; later hands add to
                    // the same accumulated stats.
                    stats = new PlayerStatisticsData { Player = playerCheckData.fsw };
                    PlayersByNickname.Add(nickname, stats);
                }

                PlayerState player = hand.FindPlayer(nickname);
                HandBatchWriter.A(stats, playerCheckData, hand, true);
                HandBatchWriter.A(stats, player, hand);
                HandBatchWriter.A(stats, player, hand, _baseStatsRepository);
            }
        }

        public void RemovePlayer(string nickname)
        {
            lock (_sync)
            {
                DictionaryExtensions.RemoveIfExists(PlayersByNickname, nickname);
            }
        }

        /// <summary>
        /// Removes every player whose nickname is not in the list; an empty list clears the table.
        /// </summary>
        public void RemovePlayersExcept(List<string> nicknames)
        {
            lock (_sync)
            {
                LinqExtensions.RemoveAll(PlayersByNickname, pair => !nicknames.Contains(pair.Key));
            }
        }
    }
}
