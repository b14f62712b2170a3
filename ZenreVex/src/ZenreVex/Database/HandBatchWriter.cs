using System.Collections.Generic;
using System.Linq;
using Common;
using HandModels;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.Parsing;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    /// <summary>
    /// The per-hand statistics step: checks a hand against the filters prepared for its game type
    /// and adds the results and each player's report record to his statistics held in the PsdCache. Changed statistics
    /// are announced with PsdChanged and written out by FlushQueue.
    /// </summary>
    public class HandBatchWriter
    {
        private readonly PsdCache psdCache;
        private readonly FilterResultBuilder filterResultBuilder = new FilterResultBuilder();
        private readonly PreparedFiltersRepository preparedFilters = Workflow.Get<PreparedFiltersRepository>();

        public HandBatchWriter(PsdCache psdCache)
        {
            this.psdCache = psdCache;
        }

        /// <summary>
        /// Adds one hand to the statistics of its players. A hand no game type profile takes is
        /// left out. isAutoImport marks the changed statistics for the auto-import flush.
        /// </summary>
        public void Calc(HandRecord hand, bool isNew, bool isAutoImport)
        {
            GameTypeProfile profile = hand.GameTypeProfile;
            if (profile == null)
                return;

            FiltersGraph graph = preparedFilters.GetFiltersGraphToImport(profile.GameTypesRange);
            List<FilterGroupProxy> groups = preparedFilters.GetFilterGroupsToImport(profile.GameTypesRange).ToList();
            HandFilterResults results = filterResultBuilder.A(hand, groups, graph);

            foreach (PlayerState player in hand.Players)
            {
                PlayerStatisticsData psd = psdCache.GetPsd(player.Nickname.ToNicknameRoom(hand.Room));
                lock (psd)
                {
                    A(psd, player, hand);
                    psd.Add(global::Placeholders.HandRecord.Create(hand, player, hand.HandId, Workflow.Get<PlayersBaseStatsRepository>()));
                    if (isAutoImport)
                        psd.IsChangedByAutoImport = true;
                }
            }

            foreach (HandFilterResult result in results.fss)
            {
                PlayerStatisticsData psd = psdCache.GetPsd(result.fsw);
                lock (psd)
                {
                    A(psd, result, hand, isNew);
                    if (isAutoImport)
                        psd.IsChangedByAutoImport = true;
                }
                Workflow.EventAggregator.GetEvent<PsdChanged>().Publish(new PsdChangedEventArgs
                {
                    PlayerAliasKey = psd.PlayerAliasKey,
                    GameTypesRange = profile.GameTypesRange,
                    GameTypeProfile = profile,
                    Psd = psd,
                    PlayerCheckData = result,
                    Hand = hand,
                    ChangedFiltersIds = result.fsz.Keys.ToList()
                });
            }
        }

        /// <summary>
        /// Writes the statistics changed by auto-import to the database.
        /// </summary>
        public void FlushQueue()
        {
            psdCache.FlushChangedByAutoImport();
        }

        /// <summary>
        /// Adds a player's filter results of one hand under the hand's game type, and to every
        /// cached aggregate of a game type that contains it.
        /// </summary>
        public static void A(PlayerStatisticsData psd, HandFilterResult playerCheckData, HandRecord hand, bool isNew)
        {
            GameTypeProfile profile = hand.GameTypeProfile;
            if (profile == null)
                return;
            foreach (KeyValuePair<int, FilterStatValue> pair in playerCheckData.fsz)
            {
                FilterStatData fsd = psd.GetFilterStatDataOrCreate(pair.Key, profile.Id);
                lock (fsd.StatData)
                {
                    fsd.StatData.Update(pair.Value, isNew: isNew);
                }
                psd.UpdateCachedFilterStatData(fsd.FilterShortId, profile.Id, pair.Value);
            }
        }

        /// <summary>
        /// Counts the hand for the player and adds his result to his winnings.
        /// </summary>
        public static void A(PlayerStatisticsData psd, PlayerState player, HandRecord hand)
        {
            if (player == null)
                return;
            psd.TotalHandsCount++;
            PlayerWinningsSummary summary = PlayerWinningsSummary.FromPlayerInHand(player, hand);
            psd.WinnningsSummary.CashWinData.Add(summary.CashWinData);
            psd.WinnningsSummary.TournamentsWinData.HandsCount += summary.TournamentsWinData.HandsCount;
        }

        /// <summary>
        /// Raises the player's hand count to the count of his stored base statistics when those
        /// hold more hands than the statistics built so far.
        /// </summary>
        public static void A(PlayerStatisticsData psd, PlayerState player, HandRecord hand, PlayersBaseStatsRepository baseStatsRepository)
        {
            if (player == null)
                return;
            BaseStats baseStats = baseStatsRepository.Get(player.Nickname, hand.Room);
            if (baseStats != null && baseStats.Hands > psd.TotalHandsCount)
                psd.TotalHandsCount = baseStats.Hands;
        }
    }
}
