/*
 * Combines the stored statistics of several nickname/room pairs into one aggregate for an alias
 * group, and finds the HUD-integrated alias that holds a given player. Per-player statistics come
 * from the shared cache and are merged into a clone of the first one found. Base stats come from a
 * repository and are summed. Alias change subscriptions are passed to the multi-entity helper.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;
using Placeholders;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZenreVex.Database
{
    public class AliasHelper
    {
        /// <summary>
        /// Resolved once, when the class is first used.
        /// </summary>
        private static EntityRepository<PlayerAlias> aliasRepository = Workflow.Get<EntityRepository<PlayerAlias>>();

        public static async Task<PlayerStatisticsData> GetPlayersPsdAsync(List<NicknameRoom> players)
        {
            // Runs the synchronous merge on a task started by the default task factory.
            return await Task.Factory.StartNew(() => GetPlayersPsd(players));
        }

        public static PlayerStatisticsData GetPlayersPsd(List<NicknameRoom> players)
        {
            PlayerStatisticsData result = null;

            var realCashDatas = new List<HandRecord>();
            var realTourneyDatas = new List<HandRecord>();

            // A single player gets the cached object itself, not a clone, so changes to it affect
            // the cache. An empty list skips the loop and returns null.
            if (players.Count == 1)
            {
                return Workflow.Get<PsdCache>().GetPsd(players[0]);
            }

            foreach (var p in players)
            {
                PlayerStatisticsData psd = Workflow.Get<PsdCache>().GetPsd(p);

                if (psd != null)
                {
                    if (result == null)
                    {
                        // The clone is taken under a lock on the cached object. The clone's own
                        // player is cleared and replaced by a copy of the whole player list.
                        lock (psd)
                        {
                            result = psd.CloneByProto();
                        }

                        result.Player = default(NicknameRoom);
                        result.AliasPlayers = players.ToList();
                    }
                    else
                    {
                        // For the second and later players, report records are collected here and
                        // added together in one call after the loop.
                        result.AddData(psd, false);

                        if (psd.ReportData != null)
                        {
                            if (psd.ReportData.CashDatas.Count > 0)
                            {
                                realCashDatas.AddRange(psd.ReportData.CashDatas);
                            }

                            if (psd.ReportData.TourneysDatas.Count > 0)
                            {
                                realTourneyDatas.AddRange(psd.ReportData.TourneysDatas);
                            }
                        }
                    }
                }
            }

            if (realCashDatas.Count > 0 || realTourneyDatas.Count > 0)
            {
                // If no player had statistics, result is still null and nothing is added.
                result?.AddReportData(realCashDatas, realTourneyDatas);
            }

            return result;
        }

        public static BaseStats GetAliasBaseStats(List<NicknameRoom> players, PlayersBaseStatsRepository baseStatsRepository)
        {
            if (baseStatsRepository == null)
            {
                baseStatsRepository = Workflow.Get<PlayersBaseStatsRepository>();
            }

            BaseStats baseStats = new BaseStats();

            // Players without base stats are skipped, so an empty list gives an empty BaseStats.
            foreach (var p in players)
            {
                BaseStats curPlayerBaseStats = baseStatsRepository.Get(p.Nickname, p.Room);

                if (curPlayerBaseStats != null)
                {
                    baseStats.Add(curPlayerBaseStats);
                }
            }

            return baseStats;
        }

        /// <summary>
        /// The alias that holds the player and is integrated into the HUD; null when there is none.
        /// </summary>
        public static PlayerAlias FindIntegratedAlias(string nickname, Rooms room)
        {
            var player = nickname.ToNicknameRoom(room);
            // Takes the first match in the order the repository lists its aliases.
            return aliasRepository.ListEntities().FirstOrDefault(a => a.IntegrateIntoHud && a.Contains(player));
        }

        public static void SubscribeOnAliasChange(Action<PlayerAlias> action)
        {
            MultiEntityHelper.SubscribeOnMultiEntityChanged(action);
        }
    }
}
