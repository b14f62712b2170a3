using System.Collections.Generic;
using System.Linq;
using Common;
using HandModels;
using ZenreVex.Analyzing;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Parsing;
using ZenreVex.Poker;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// Checks one hand against every filter of a graph with HandAnalyzer and turns each player's
    /// results into the FilterStatValues his statistics are updated with. The filter groups a
    /// player is a case of are the board groups his values are filed under.
    /// </summary>
    public class FilterResultBuilder
    {
        public HandFilterResults A(HandRecord hand, IEnumerable<FilterGroupProxy> filterGroups, FiltersGraph graph, List<PlayerState> players = null)
        {
            var analyzer = new HandAnalyzer(hand);
            var results = new Dictionary<string, HandFilterResult>();
            List<PlayerState> playersToCheck = players?.Where(p => p != null).ToList();

            // Group id by player: the groups whose filter is a case for him.
            var groupsByPlayer = new Dictionary<string, List<ushort>>();
            foreach (FilterGroupProxy group in filterGroups ?? Enumerable.Empty<FilterGroupProxy>())
            {
                FilterCheckProxy groupFilter = group?.FilterCheck;
                if (groupFilter == null)
                    continue;
                var groupResults = analyzer.CheckFilter(groupFilter, playersToCheck);
                if (groupResults == null)
                    continue;
                foreach (var pair in groupResults.Where(r => r.Value.Case))
                {
                    List<ushort> list;
                    if (!groupsByPlayer.TryGetValue(pair.Key, out list))
                        groupsByPlayer.Add(pair.Key, list = new List<ushort>());
                    list.Add(group.FilterGroupShortId);
                }
            }

            foreach (FilterCheckProxy filter in graph.Filters)
            {
                Dictionary<string, CheckFilterResult> checkResults = analyzer.CheckFilterExtraData(filter, playersToCheck);
                if (checkResults == null)
                    continue;
                foreach (var pair in checkResults)
                {
                    if (pair.Value?.HitCaseOpp == null || !pair.Value.HitCaseOpp.Opp)
                        continue;
                    PlayerState player = pair.Value.PlayerInHand ?? hand.FindPlayer(pair.Key);
                    HandFilterResult playerResult;
                    if (!results.TryGetValue(pair.Key, out playerResult))
                        results.Add(pair.Key, playerResult = new HandFilterResult { fsw = pair.Key.ToNicknameRoom(hand.Room) });
                    groupsByPlayer.TryGetValue(pair.Key, out var groupIds);
                    playerResult.fsz[filter.BaseFilter.Id] = CreateValue(hand, filter, pair.Value, player, groupIds);
                }
            }

            return new HandFilterResults { fss = results.Values.ToList() };
        }

        private static FilterStatValue CreateValue(HandRecord hand, FilterCheckProxy filter, CheckFilterResult result, PlayerState player, List<ushort> groupIds)
        {
            ActionInHand action = result.HitedAction;
            PlayerState hero = hand.Hero;
            var value = new FilterStatValue
            {
                counts = result.HitCaseOpp,
                checkSettings = filter.BaseFilter,
                action = action,
                hasPreflop = filter.IsPreflopFilter,
                amountWon = player?.AmountWon ?? 0,
                isVsHero = filter.VsHeroFilter && hero != null && hero != player,
                heroId = hero != null ? Workflow.Get<HeroIdProvider>().GetHeroId(hero.ToNicknameRoom(hand.Room)) : (byte)0,
                notGroupedBoardsGroupIds = groupIds,
                // The filter's postflop diagram groups the player hits.
                heroActionPossibilities = (hand.Details.TableType.GameType.IsOmahaFamily() ? filter.FilterGroupsShortIdsOmaha : filter.FilterGroupsShortIdsHoldem)?.Where(id => groupIds?.Contains(id) == true).ToList(),
                hand = new FilterStatHand
                {
                    GroupId = hand.HandId,
                    playedAt = hand.DatePlayed,
                    Preflop = new FilterStatStreet { PocketCards = player?.PocketCards }
                },
                interimHandData = new InterimHandData
                {
                    PocketCards = player?.PocketCards,
                    Won = player != null && player.AmountWon > 0,
                    Showdown = player != null && player.GetWentToShowdown()
                }
            };
            if (action != null)
            {
                value.heroAction = action.Type;
                // What the player's stack gained or lost from this action to the end of the hand, in BB.
                value.actionProfit = (player.AmountWon + player.Stack - action.Stacksize) / hand.BigBlindAmount;
                // The filter's bet sizes the action is a case or an opportunity for.
                value.hands = (filter.BetSizingOptions ?? new List<BetSizingOption>())
                    .Select(o => new HandEntry
                    {
                        Id = o.IdShort,
                        Action = new BetSizingOptionKey { ActionType = o.ActionType, HandStage = o.HandStage },
                        IsCase = BetSizingHelper.ActionHitCase(action, o, player),
                        Addon = BetSizingHelper.ActionHitOpp(action, o, player, hand)
                    })
                    .Where(h => h.IsCase || h.Addon).ToList();
                List<ActionInHand> allActions = hand.StreetList.SelectMany(s => s.Actions).ToList();
                List<ActionInHand> playerActions = allActions.Where(a => a.Nickname == action.Nickname).ToList();
                int index = playerActions.IndexOf(action);
                // The first answer of another player to the matched action.
                value.villainNextAction = allActions.Skip(allActions.IndexOf(action) + 1).FirstOrDefault(a => a.Nickname != action.Nickname && a.Type != ActionTypes.Post);
                value.villainNextActionOrig = value.villainNextAction?.Type;
                if (index > 0)
                    value.heroLastAction = playerActions[index - 1].Type;
                if (index >= 0 && index + 1 < playerActions.Count)
                {
                    value.heroNextAction = playerActions[index + 1];
                    value.heroNextActionOrig = value.heroNextAction.Type;
                }
            }
            return value;
        }
    }
}
