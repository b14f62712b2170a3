using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.RangeResearch
{
    /// <summary>
    /// The two steps of building a range report: finding the players its conditions hit, and
    /// checking the stored hands against the report's own filters.
    /// </summary>
    public static class RangeReportBuildHelper
    {
        /// <summary>
        /// The players of the database (or of the report's alias) that hit every condition of the
        /// report: room, colour marker, reg or fish, base stats ranges and the expression over
        /// their stats of the report's game type. Stops when cancelled.
        /// </summary>
        public static IEnumerable<NicknameRoom> FindPlayers(RangeReport report, CancellationToken cancellationToken, IRangeReportBuildObserver observer)
        {
            var baseStatsRepository = Workflow.Get<PlayersBaseStatsRepository>();
            baseStatsRepository.WaitLoadingPlayers();
            if (!baseStatsRepository.IsLoaded)
                baseStatsRepository.Load();

            var gameTypeProfile = ConfigGameTypes.I.GetGameTypeProfileOrThrow(report.GameTypeOptionId);
            var candidates = report.AliasId != 0
                ? report.AliasId.GetEntityOrThrow<PlayerAlias>().Players
                : baseStatsRepository.Players.Values.Select(h => new NicknameRoom { Nickname = h.Nickname, Room = h.Room }).ToList();
            var psdProvider = new PsdFromDatabaseProvider { IgnoreReportData = true };

            foreach (var player in candidates)
            {
                if (cancellationToken.IsCancellationRequested)
                    yield break;
                observer?.OnFindingPlayerProcessed();

                if (report.Room != null && player.Room != report.Room.Value)
                    continue;
                if (report.ColorMarkerId != Guid.Empty &&
                    !Equals(Workflow.Get<IColorMarkersProvider>()?.GetMarkerSetByUser(new PlayerAliasKey { SinglePlayer = player })?.Id, report.ColorMarkerId))
                    continue;
                if (report.IsReg != report.IsFish &&
                    RegHelperProvider.Current.IsReg(player.Nickname, player.Room, gameTypeProfile) != report.IsReg)
                    continue;
                if (!report.BaseStatsRange.IsDefault())
                {
                    var baseStats = baseStatsRepository.Get(player.Nickname, player.Room);
                    if (baseStats == null || !report.BaseStatsRange.HitsExceptHandsRange(baseStats) || !report.BaseStatsRange.HandsRange.Contains(baseStats.Hands))
                        continue;
                }
                if (report.Expression.FiltersIds.Count > 0)
                {
                    var data = psdProvider.GetPsd(player)?.GetGameTypeDataFull(report.GameTypeOptionId);
                    if (data == null || !(ExpressionHelper.TryEvaluate(report.Expression, data) is bool hits && hits))
                        continue;
                }

                observer?.OnPlayerFound();
                yield return player;
            }
        }

        /// <summary>
        /// Checks every stored hand of the game type against the filters, for all players or only
        /// the given ones, and returns the stats gathered, heroes left out. Stops when cancelled.
        /// </summary>
        public static GameTypeStatData CalculateStats(List<Filter> filters, bool calculateForAllPlayers, HashSet<NicknameRoom> players,
            IRangeReportBuildObserver observer, GameTypeProfile gameTypeProfile, CancellationToken cancellationToken)
        {
            observer?.OnCalculatingStatsStarted();
            var helper = new RangeReportCalculateStatsHelper(new FiltersGraphBuilder(filters).BuildGraph(),
                Workflow.Get<PreparedFiltersRepository>().GetFilterGroupsToImport(gameTypeProfile.GameTypesRange).ToList(),
                calculateForAllPlayers, players, gameTypeProfile);
            if (observer != null)
                observer.HandsToProcess = DatabaseService.GetHandsCount();

            foreach (var handHistory in DatabaseService.GetAllHandHistoryRows())
            {
                if (cancellationToken.IsCancellationRequested)
                    break;
                var hits = helper.ProcessHandHistory(handHistory);
                if (observer != null)
                {
                    observer.HandsProcessed++;
                    if (hits != null)
                        observer.OnStatCaseOppsFound(hits.Count(h => h.Case), hits.Count);
                }
            }

            observer?.OnCalculatingStatsCompleted();
            return helper.Psd.GetGameTypeDataFull(gameTypeProfile.Id) ?? new GameTypeStatData();
        }
    }
}
