/*
 * Processes one stored hand history at a time. It parses the hand into a hand record and builds
 * filter results, either for everyone or only for the chosen nicknames. When the hand's game type
 * matches the profile, it folds the non-hero results into Psd. Psd persists across calls, so one
 * instance accumulates stats over many hands. The return value lists opportunity cases only when
 * the filter graph holds exactly one filter.
 */
using System.Collections.Generic;
using System.Linq;
using ZenreVex.DataModel;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Import.Entities;
using HandModels;
using Placeholders;
using HandRecord = HandModels.HandRecord;

namespace ZenreVex.RangeResearch
{
    public class RangeReportCalculateStatsHelper
    {
        private readonly FiltersGraph _filtersGraph;
        private readonly List<FilterGroupProxy> _filterGroups;
        private readonly bool _calculateForAllPlayers;
        private readonly HashSet<NicknameRoom> _players;
        private readonly GameTypeProfile _gameTypeProfile;
        private readonly FilterResultBuilder _filterResultBuilder = new FilterResultBuilder();
        /// <summary>
        /// Accumulates over every ProcessHandHistory call. Callers read the totals from here after
        /// all hands are processed.
        /// </summary>
        public readonly PlayerStatisticsData Psd= new PlayerStatisticsData();

        public RangeReportCalculateStatsHelper(FiltersGraph filtersGraph, List<FilterGroupProxy> filterGroups
            , bool calculateForAllPlayers, HashSet<NicknameRoom> players, GameTypeProfile gameTypeProfile)
        {
            _filtersGraph = filtersGraph;
            _filterGroups = filterGroups;
            _calculateForAllPlayers = calculateForAllPlayers;
            _players = players;
            _gameTypeProfile = gameTypeProfile;
        }

        public List<HitCaseOpp> ProcessHandHistory(HandHistoryFromDb hhData)
        {
            var strokes = hhData.Hh.RemoveBOM().GetStrokes();
            HandFilterResults filterResult = null;

            // All-players mode parses the full hand directly. Selected-players mode first does a
            // light parse and skips the full parse when none of the chosen players sat in the
            // hand.
            if (_calculateForAllPlayers)
            {
                var all = HandRecord.A(hhData.HhDatabaseId, hhData.Room, new System.Text.StringBuilder(hhData.Hh), null, strokes);
                if (all == null)
                {
                    return null;
                }
                filterResult = _filterResultBuilder.A(all, _filterGroups, _filtersGraph);
                // Filter results are built before the game type check. On a mismatch nothing is
                // added to Psd and null is returned.
                if (_gameTypeProfile.GameTypesRange.Hits(all))
                {
                    OnFilterResults(filterResult);
                }
                else
                {
                    return null;
                }
            }
            else
            {
                // If light parsing yields nothing, filterResult stays null and the method ends up
                // returning null.
                var heroPlayer = ParseLightHelper.ParseLightOrCatch(hhData.Hh, hhData.Room, strokes)?.PlayersParseData;
                if (heroPlayer != null)
                {
                    // Each seat's nickname is paired with the hand's room so it can match the
                    // NicknameRoom entries in _players.
                    var playersInfo = heroPlayer.Where(x => _players.Contains(x.Nickname.ToNicknameRoom(hhData.Room))).ToList();
                    if (playersInfo.Count > 0)
                    {
                        var st = HandRecord.A(hhData.HhDatabaseId, hhData.Room, new System.Text.StringBuilder(hhData.Hh), null, strokes);
                        if (st == null)
                        {
                            return null;
                        }
                        // Only the matched players, looked up in the fully parsed hand, are passed
                        // to the builder.
                        filterResult = _filterResultBuilder.A(st, _filterGroups, _filtersGraph,
                            playersInfo.ToList(x => st.FindPlayer(x.Nickname)));
                        if (_gameTypeProfile.GameTypesRange.Hits(st))
                        {
                            OnFilterResults(filterResult);
                        }
                        else
                        {
                            return null;
                        }
                    }
                }
            }


            // With more than one filter, stats are still accumulated above but no case list is
            // returned.
            if (_filtersGraph.FiltersCount != 1)
            {
                return null;
            }

            if (filterResult == null)
            {
                return null;
            }
            var filterHandDatas = filterResult.fss;
            if (filterHandDatas == null)
            {
                return null;
            }

            // For each hand entry, takes the lxu of the first value in fsz, drops nulls and keeps
            // the cases with Opp set. For example, three entries where one has null fsz and one
            // case has Opp false yield a one-item list.
            return filterHandDatas.Select(x =>
            {
                var filterPlayersData = x.fsz;
                if (filterPlayersData == null)
                {
                    return null;
                }
                return filterPlayersData.Values.Select(y => y.lxu).FirstOrDefault();
            }).NotNull().Where(x => x.Opp).ToList();
        }

        /// <summary>
        /// Skips entries whose player is a configured hero. Each remaining per-filter result is
        /// merged into the stat data for its key under this profile's id; GetFilterStatDataOrCreate
        /// creates that data on first use.
        /// </summary>
        private void OnFilterResults(HandFilterResults result)
        {
            if (result == null)
            {
                return;
            }
            foreach (var handData in result.fss.Where(x => !ConfigHeronames.I.IsHero(x.fsw.Nickname, x.fsw.Room)))
            {
                foreach (var playerData in handData.fsz)
                {
                    Psd.UpdateFilterStat(Psd.GetFilterStatDataOrCreate(playerData.Key, _gameTypeProfile.Id), playerData.Value, true);
                }
            }
        }
    }
}
