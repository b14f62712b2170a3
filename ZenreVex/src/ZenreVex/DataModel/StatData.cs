/*
 * Accumulates one statistic's counts: cases, opportunities, vs-hero counts, won-hand and showdown
 * counts, a running mean and dispersion of action profit, and optional nested diagram,
 * board-group, next-action and bet-sizing data. Update folds in one evaluated hand (a
 * FilterStatValue), AddData merges a whole other StatData, and IncrementExpressionsVariables adds
 * only the scalar counters. Nested parts stay null until first needed and are created lazily by
 * the Get helpers, so code that reads the fields directly must handle null. The StatValue
 * properties turn the counters into ratios, and every field is persisted through its protobuf
 * member number.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Model;
using ZenreVex.Poker;
using Placeholders;
using ProtoBuf;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// Serialized with protobuf-net, so each member's number, not its position in the source,
    /// identifies it in stored data; renumbering a member breaks reading data already written.
    /// </summary>
    [ProtoContract]
    public class StatData
    {
        /// <summary>
        /// Raised by one in AddCaseAndOpp for each case; it is the numerator of StatValue and the
        /// denominator of the won-hand and went-to-showdown ratios.
        /// </summary>
        [ProtoMember(1)]
        public int Cases;

        /// <summary>
        /// Raised by one for each opportunity; Update returns early when a hand is not an
        /// opportunity, so every hand Update processes counts here.
        /// </summary>
        [ProtoMember(2)]
        public int Opportunities;

        /// <summary>
        /// Null until GetPreflopDiagramData or a merge creates it.
        /// </summary>
        [ProtoMember(3)]
        public PreflopDiagramDataMemoryLight PreflopDiagramData;

        /// <summary>
        /// Null until GetPostflopDiagramData or a merge creates it.
        /// </summary>
        [ProtoMember(4)]
        public PostflopDiagramDataMemoryLight PostflopDiagramData;

        /// <summary>
        /// Total across all heroes; StatVsHero raises it together with the matching per-hero entry
        /// in StatVsHeroDatas.
        /// </summary>
        [ProtoMember(5)]
        public int VsHeroCases;

        [ProtoMember(6)]
        public int VsHeroOpps;

        /// <summary>
        /// One entry per BoardGroupId, found by linear search; GetBoardStatDatas creates the list,
        /// GetBoardGroupStatData does not.
        /// </summary>
        [ProtoMember(8)]
        public List<BoardGroupStatData> BoardStatDatas;

        [ProtoMember(9)]
        public NextActionStatDataSet NextActionsStatDatas;

        /// <summary>
        /// Counts cases where the hero won or won by mucking, but only for hands not run twice;
        /// run-it-twice wins go to RunItTwiceWins.
        /// </summary>
        [ProtoMember(10)]
        public int WonHandCases;

        /// <summary>
        /// Member 12 is declared before member 11; the numbers, not the source order, define the
        /// serialized layout.
        /// </summary>
        [ProtoMember(12)]
        public int WonHandAtSdCases;

        [ProtoMember(11)]
        public int WentToSdCases;

        [ProtoMember(13)]
        public BetSizingDataSet BetSizingDataSet;

        /// <summary>
        /// Sum of actionProfit over all cases, Post actions included, unlike the average and
        /// dispersion below.
        /// </summary>
        [ProtoMember(14)]
        public float ActionProfit;

        /// <summary>
        /// Running mean of actionProfit over cases whose action is not Post, kept up to date in
        /// Update and combined case-weighted in AddData.
        /// </summary>
        [ProtoMember(15)]
        public float ActionProfitAverage;

        /// <summary>
        /// Population standard deviation (square root of the mean squared deviation) of
        /// actionProfit, kept alongside ActionProfitAverage.
        /// </summary>
        [ProtoMember(16)]
        public float ActionProfitDispersion;

        [ProtoMember(17)]
        public float AmountWon { get; set; }

        /// <summary>
        /// Per-hero case and opportunity counts keyed by HeroId, one entry per hero id.
        /// </summary>
        [ProtoMember(18)]
        public List<StatVsHeroData> StatVsHeroDatas;
        
        /// <summary>
        /// Float because run-it-twice hands can add a partial win; it is added to WonHandCases and
        /// WonHandAtSdCases in the ratio properties.
        /// </summary>
        [ProtoMember(19)]
        public float RunItTwiceWins;

        /// <summary>
        /// This data as the data of the filter with the short id.
        /// </summary>
        public FilterStatData ToFsd(ushort filterShortId) => new FilterStatData(filterShortId, this);

        /// <summary>
        /// Deep copy: each nested object and list element is copied through its own Clone, and null
        /// parts stay null, so changing the copy leaves this instance untouched.
        /// </summary>
        public StatData Clone()
        {
            var clonedStatData = new StatData
                {
                    Cases = Cases,
                    Opportunities = Opportunities,
                    PreflopDiagramData = PreflopDiagramData?.Clone(),
                    PostflopDiagramData = PostflopDiagramData?.Clone(),
                    VsHeroCases = VsHeroCases,
                    VsHeroOpps = VsHeroOpps,
                    BoardStatDatas = BoardStatDatas?.Select(b => b.Clone()).ToList(),
                    NextActionsStatDatas = NextActionsStatDatas?.Clone(),
                    WonHandCases = WonHandCases,
                    WentToSdCases = WentToSdCases,
                    RunItTwiceWins = RunItTwiceWins,
                    WonHandAtSdCases = WonHandAtSdCases,
                    BetSizingDataSet = BetSizingDataSet?.Clone(),
                    ActionProfit = ActionProfit,
                    ActionProfitAverage = ActionProfitAverage,
                    ActionProfitDispersion = ActionProfitDispersion,
                    AmountWon = AmountWon,
                    StatVsHeroDatas = StatVsHeroDatas?.Select(s => s.Clone()).ToList()
                };

            return clonedStatData;
        }

        /// <summary>
        /// Merges another StatData into this one and returns this for chaining. The profit mean is
        /// case-weighted: 2 cases averaging 10 plus 3 cases averaging 20 give (20*3 + 10*2) / 5 =
        /// 16.
        /// </summary>
        public StatData AddData(StatData statData)
        {
            ActionProfit += statData.ActionProfit;
            AmountWon += statData.AmountWon;

            // Skips the mean and dispersion when both sides have no cases, which would divide by
            // zero; the old values then stay.
            if (statData.Cases + Cases > 0)
            {
                var newActionProfitAverage = (statData.ActionProfitAverage * statData.Cases +
                                              ActionProfitAverage * Cases) / (statData.Cases + Cases);
                // Must run before ActionProfitAverage and Cases are overwritten, because it needs
                // this side's old mean and count.
                ActionProfitDispersion = CalculateDispersion(ActionProfitDispersion, ActionProfitAverage, Cases,
                    statData.ActionProfitDispersion, statData.ActionProfitAverage, statData.Cases, newActionProfitAverage);
                ActionProfitAverage = newActionProfitAverage;
            }

            // Counters are added only after the mean step, which needed the old Cases.
            Cases += statData.Cases;
            Opportunities += statData.Opportunities;
            VsHeroCases += statData.VsHeroCases;
            VsHeroOpps += statData.VsHeroOpps;
            WonHandCases += statData.WonHandCases;
            WentToSdCases += statData.WentToSdCases;
            RunItTwiceWins += statData.RunItTwiceWins;
            WonHandAtSdCases += statData.WonHandAtSdCases;

            // Per-hero entries are merged by HeroId; entries copied from the other side are cloned
            // so later increments here do not change the source's objects.
            if (statData.StatVsHeroDatas != null)
            {
                if (StatVsHeroDatas == null)
                {
                    StatVsHeroDatas = statData.StatVsHeroDatas.Select(s => s.Clone()).ToList();
                }
                else
                {
                    foreach (var newStatVsHeroData in statData.StatVsHeroDatas)
                    {
                        var existsStatVsHeroData = StatVsHeroDatas.FirstOrDefault(s => s.HeroId == newStatVsHeroData.HeroId);

                        if (existsStatVsHeroData == null)
                        {
                            StatVsHeroDatas.Add(newStatVsHeroData.Clone());
                        }
                        else
                        {
                            existsStatVsHeroData.Increment(newStatVsHeroData);
                        }
                    }
                }
            }

            // Each nested part follows the same rule: clone when this side has none, otherwise
            // merge into the existing one; a null part on the other side changes nothing.
            if (statData.PreflopDiagramData != null)
            {
                if (PreflopDiagramData == null)
                {
                    PreflopDiagramData = statData.PreflopDiagramData.Clone();
                }
                else
                {
                    PreflopDiagramData.AddData(statData.PreflopDiagramData);
                }
            }

            if (statData.PostflopDiagramData != null)
            {
                if (PostflopDiagramData == null)
                {
                    PostflopDiagramData = statData.PostflopDiagramData.Clone();
                }
                else
                {
                    PostflopDiagramData.AddData(statData.PostflopDiagramData);
                }
            }

            if (statData.BoardStatDatas != null)
            {
                if (BoardStatDatas == null)
                {
                    BoardStatDatas = statData.BoardStatDatas.Select(b => b.Clone()).ToList();
                }
                else
                {
                    // Board groups are matched by BoardGroupId; unmatched groups are cloned and
                    // appended.
                    foreach (var newBoardGroup in statData.BoardStatDatas)
                    {
                        var existsBoardGroup =
                            BoardStatDatas.FirstOrDefault(b => b.BoardGroupId == newBoardGroup.BoardGroupId);

                        if (existsBoardGroup == null)
                        {
                            BoardStatDatas.Add(newBoardGroup.Clone());
                        }
                        else
                        {
                            existsBoardGroup.AddData(newBoardGroup);
                        }
                    }
                }
            }

            if (statData.NextActionsStatDatas != null)
            {
                if (NextActionsStatDatas == null)
                {
                    NextActionsStatDatas = statData.NextActionsStatDatas.Clone();
                }
                else
                {
                    NextActionsStatDatas.AddData(statData.NextActionsStatDatas);
                }
            }

            if (statData.BetSizingDataSet != null)
            {
                if (BetSizingDataSet == null)
                {
                    BetSizingDataSet = statData.BetSizingDataSet.Clone();
                }
                else
                {
                    BetSizingDataSet.AddData(statData.BetSizingDataSet);
                }
            }

            return this;
        }
        
        /// <summary>
        /// Adds only the scalar counters and AmountWon; ActionProfit, its mean and dispersion, and
        /// all nested data are left unchanged. Returns this for chaining.
        /// </summary>
        public StatData IncrementExpressionsVariables(StatData statData)
        {
            Cases += statData.Cases;
            Opportunities += statData.Opportunities;
            VsHeroCases += statData.VsHeroCases;
            VsHeroOpps += statData.VsHeroOpps;
            WonHandCases += statData.WonHandCases;
            WentToSdCases += statData.WentToSdCases;
            RunItTwiceWins += statData.RunItTwiceWins;
            WonHandAtSdCases += statData.WonHandAtSdCases;
            AmountWon += statData.AmountWon;

            return this;
        }

        /// <summary>
        /// Folds one evaluated hand into the stat. isNew and allowDuplicatesInDiagrams are passed
        /// unchanged to the diagram AddHand calls. Cases and Opportunities are raised only at the
        /// end, so every step below sees the counts from before this hand.
        /// </summary>
        public StatData Update(FilterStatValue checkData, bool isNew = true, bool allowDuplicatesInDiagrams = false)
        {
            // A hand that is not an opportunity leaves the stat unchanged.
            if (!checkData.counts.Opp)
            {
                return this;
            }

            if (checkData.counts.Case)
            {
                AmountWon += (float)checkData.amountWon;
            }

            // All action-dependent data (profit, diagrams, board groups, next actions, bet sizing,
            // vs-hero) is skipped when the hand has no action; the won and showdown counters below
            // still update.
            if (checkData.action != null)
            {
                if (checkData.counts.Case)
                {
                    ActionProfit += (float)checkData.actionProfit;

                    // Post actions add to ActionProfit but are kept out of the mean and
                    // dispersion.
                    if (checkData.action.Type != ActionTypes.Post)
                    {
                        // The first case seeds the mean and sets dispersion to zero. Later cases
                        // use the one-value update: with one prior case of mean 10, a profit of 20
                        // gives mean 15 and dispersion sqrt((1*(0+25) + 25) / 2) = 5.
                        if (Cases == 0)
                        {
                            ActionProfitAverage = ActionProfit;
                            ActionProfitDispersion = 0;
                        }
                        else
                        {
                            ActionProfitDispersion = CalculateDispersion(ActionProfitDispersion, Cases,
                                checkData.actionProfit, ActionProfitAverage, out ActionProfitAverage);
                        }
                    }
                }

                // The preflop diagram needs preflop data, hold'em pocket cards, known hole cards,
                // and a hero action other than Post.
                if (checkData.hasPreflop && checkData.hand.GetPreflop().PocketCards.IsHoldem() && checkData.interimHandData.HasHoleCards && checkData.heroAction != ActionTypes.Post)
                {
                    // A case always adds the hand; a non-case adds it only when the hero's last
                    // action is known and differs from the current one and BuildSecondDiagram is
                    // on.
                    if ((checkData.counts.Case || checkData.heroLastAction.HasValue && checkData.heroLastAction != checkData.heroAction) &&
                        (checkData.counts.Case || checkData.checkSettings.BuildSecondDiagram))
                    {
                        // Local function so the many checkData arguments are written once and the
                        // board group id varies per call.
                        void AddPreflopHand(int boardGroupId)
                        {
                            var preflopDiagramData = GetPreflopDiagramData();
                            var pocketCardsHoldem = checkData.interimHandData.GetPocketCardsHoldem();

                            preflopDiagramData.AddHand(
                                pocketCardsHoldem,
                                checkData.hand.GroupId,
                                isNew,
                                checkData.isVsHero,
                                checkData.hand.playedAt.ToDateHash(),
                                checkData.heroAction == ActionTypes.Raise,
                                boardGroupId,
                                checkData.actionProfit,
                                checkData.villainNextActionOrig == ActionTypes.Raise || checkData.villainNextActionOrig == ActionTypes.Bet,
                                checkData.heroId,
                                allowDuplicatesInDiagrams);
                        }

                        // Board groups come from hand entries that are cases or whose action is
                        // Post or Call. The query is lazy and runs twice, for Any and for the
                        // loop. With none, the hand is added once under group 0.
                        IEnumerable<int> boardGroupIds = checkData.hands.Where(h => h.IsCase || h.Action.ActionType == ActionTypes.Post || h.Action.ActionType == ActionTypes.Call).Select(h => h.Id);
                        if (!boardGroupIds.Any())
                        {
                            AddPreflopHand(0);
                        }
                        else
                        {
                            foreach (int groupId in boardGroupIds)
                            {
                                AddPreflopHand(groupId);
                            }
                        }
                    }
                }

                if (checkData.hasPreflop)
                {
                    // The raise stat counts only spots where a raise was possible or was made; the
                    // call stat below counts every preflop spot.
                    if (checkData.action.IsRaisePossible || checkData.action.Type == ActionTypes.Raise)
                    {
                        GetPreflopDiagramData()
                            .IncrementRaiseStat(
                                checkData.action.Type == ActionTypes.Raise,
                                true);
                    }

                    GetPreflopDiagramData()
                        .IncrementCallStat(
                            checkData.action.Type == ActionTypes.Call,
                            true);
                }

                // The postflop diagram is built only for non-preflop spots that have hero action
                // possibilities and count as a hit.
                if (!checkData.hasPreflop &&
                    checkData.heroActionPossibilities != null && 
                    checkData.counts.Hit)
                {
                    void AddPostflopHand(int boardGroupId)
                    {
                        PostflopDiagramDataMemoryLight postflopDiagramData =
                            GetPostflopDiagramData();

                        postflopDiagramData.AddHand(checkData.hand.GroupId, 
                            checkData.heroActionPossibilities, 
                            isNew,
                            checkData.isVsHero,
                            checkData.notGroupedBoardsGroupIds, 
                            checkData.hand.playedAt.ToDateHash(), 
                            boardGroupId, 
                            checkData.actionProfit, 
                            checkData.villainNextActionOrig == ActionTypes.Raise || checkData.villainNextActionOrig == ActionTypes.Bet, 
                            checkData.heroId, 
                            allowDuplicatesInDiagrams);
                    }

                    // Unlike the preflop path, only case entries supply board groups; with none,
                    // the hand goes under group 0.
                    IEnumerable<int> boardGroupIds = checkData.hands.Where(h => h.IsCase).Select(h => h.Id);
                    if (!boardGroupIds.Any())
                    {
                        AddPostflopHand(0);
                    }
                    else
                    {
                        foreach (var boardGroupId in boardGroupIds)
                        {
                            AddPostflopHand(boardGroupId);
                        }
                    }
                }

                if (checkData.notGroupedBoardsGroupIds != null)
                {
                    // Each ungrouped board group gets its own entry, created on first use. Because
                    // Update returned early for non-opportunities, Opportunites always rises by
                    // one here.
                    foreach (var notGroupedBoardsGroupId in checkData.notGroupedBoardsGroupIds)
                    {
                        BoardGroupStatData boardGroupStatData =
                            GetBoardStatDatas()
                                .GetOrCreate(b => b.BoardGroupId == notGroupedBoardsGroupId, notGroupedBoardsGroupId);

                        boardGroupStatData.Cases += checkData.counts.Case ? 1 : 0;
                        boardGroupStatData.Opportunites += checkData.counts.Opp ? 1 : 0;

                        NextHerosActionsStatData nextHerosActionsStatData =
                            boardGroupStatData.GetNextHerosActionsStatData();

                        if (checkData.counts.Case)
                        {
                            boardGroupStatData.ActionProfit += checkData.actionProfit;
                        }

                        if (checkData.heroNextActionOrig.HasValue && checkData.counts.Case)
                        {
                            // The hero's actual next action is counted with true, each analog
                            // action type with false, and Raise only when a raise was possible.
                            nextHerosActionsStatData.Increment(checkData.heroNextActionOrig.Value, true, true);
                            checkData.heroNextActionOrig.Value.GetAnalogActionTypes()
                                .ForEach(a =>
                                {
                                    if (a != ActionTypes.Raise || checkData.heroNextAction.IsRaisePossible)
                                    {
                                        nextHerosActionsStatData.Increment(a, false, true);
                                    }
                                });
                        }
                    }
                }

                // Next-action stats cover only cases whose hero action is not Post.
                if (checkData.counts.Case && checkData.heroAction != ActionTypes.Post)
                {
                    NextActionStatDataSet nextActionStatDataSet = GetNextActionStatDatas();

                    if (checkData.heroNextActionOrig != null)
                    {
                        nextActionStatDataSet.Increment(true, checkData.heroNextActionOrig.Value, true, true);
                        checkData.heroNextActionOrig.Value.GetAnalogActionTypes()
                            .ForEach(a =>
                            {
                                if (a != ActionTypes.Raise || checkData.heroNextAction.IsRaisePossible)
                                {
                                    nextActionStatDataSet.Increment(true, a, false, true);
                                }
                            });
                    }

                    if (checkData.villainNextActionOrig != null)
                    {
                        // When the hero bet or raised and the villain's recorded next action is
                        // Check or Bet, it is counted as Fold, with Call and Raise as the
                        // alternatives.
                        if ((checkData.action.Type == ActionTypes.Raise ||
                             checkData.action.Type == ActionTypes.Bet) && (checkData.villainNextActionOrig == ActionTypes.Check || checkData.villainNextActionOrig == ActionTypes.Bet))
                        {
                            nextActionStatDataSet.Increment(false, ActionTypes.Fold, true, true);
                            nextActionStatDataSet.Increment(false, ActionTypes.Call, false, true);
                            nextActionStatDataSet.Increment(false, ActionTypes.Raise, false, true);
                        }
                        else
                        {
                            // Otherwise the villain's action is counted directly, with its analog
                            // types as alternatives, and Raise only when raise was possible.
                            nextActionStatDataSet.Increment(false, checkData.villainNextActionOrig.Value, true, true);
                            checkData.villainNextActionOrig.Value.GetAnalogActionTypes().ForEach(a =>
                            {
                                if (a != ActionTypes.Raise || checkData.villainNextAction.IsRaisePossible)
                                {
                                    nextActionStatDataSet.Increment(false, a, false, true);
                                }
                            });
                        }
                    }
                    else if (!(checkData.action.Type == ActionTypes.Call && checkData.action.IsAlmostAllin))
                    {
                        // With no villain next action recorded, it is counted as Fold, unless the
                        // hero's action was a nearly all-in call.
                        nextActionStatDataSet.Increment(false, ActionTypes.Fold, true, true);
                        nextActionStatDataSet.Increment(false, ActionTypes.Call, false, true);
                        nextActionStatDataSet.Increment(false, ActionTypes.Raise, false, true);
                    }
                }

                if (checkData.hands.Count > 0)
                {
                    // Each hand entry adds one bet-sizing record with its id, case flag and Addon,
                    // and the same hero actions and profit.
                    foreach (HandEntry handEntry in checkData.hands)
                    {
                        GetOrCreateBetSizingDataSet().Increment(handEntry.Id, 
                                    handEntry.IsCase, handEntry.Addon,
                                    checkData.heroAction,
                                    checkData.heroNextAction, checkData.actionProfit);
                    }
                }

                if (checkData.isVsHero)
                {
                    StatVsHero(checkData.counts.Case, checkData.counts.Opp, checkData.heroId);
                }
            }

            // Win and showdown counters update only for cases.
            if (checkData.counts.Case)
            {
                if (checkData.hand.RunItTwice)
                {
                    // A run-it-twice hand adds whatever Game.WonHandCases returns for the hero
                    // instead of a whole win, and does not touch WonHandAtSdCases.
                    RunItTwiceWins += checkData.hand.Game.WonHandCases(checkData.interimHandData.HeroId);
                }
                else
                {
                    WonHandCases += checkData.interimHandData.Won || checkData.interimHandData.MuckingWin ? 1 : 0;
                    WonHandAtSdCases += (checkData.interimHandData.Won || checkData.interimHandData.MuckingWin) && checkData.interimHandData.Showdown ? 1 : 0;
                }

                WentToSdCases += checkData.interimHandData.Showdown ? 1 : 0;
            }
            // Must come last so the steps above, including the Cases == 0 check, see the counts
            // from before this hand.
            AddCaseAndOpp(checkData.counts.Case, checkData.counts.Opp);

            return this;
        }

        /// <summary>
        /// Adds one value to a group of prevCases values. Mean: (prevMean*n + value) / (n + 1).
        /// Dispersion: sqrt((n*(d^2 + shift^2) + (value - newMean)^2) / (n + 1)), where shift is
        /// the change of the mean.
        /// </summary>
        private static float CalculateDispersion(double prevDispersion, int prevCases, double value,
            double prevMean, out float newMean)
        {
            newMean = (float)(1D / (prevCases + 1D) * (prevMean * prevCases + value));

            var meanShift = newMean - prevMean;
            var newDispersion =
                Math.Sqrt(1D / (prevCases + 1D) *
                          (prevCases * (Math.Pow(prevDispersion, 2) + Math.Pow(meanShift, 2)) +
                           Math.Pow(value - newMean, 2)));

            return (float)newDispersion;
        }

        /// <summary>
        /// Combines two groups into one population standard deviation: sqrt((sum of n_i*(d_i^2 +
        /// m_i^2) - 2*M*sum of n_i*m_i + N*M^2) / N). Example: 2 values at 10 and 3 at 20 with M =
        /// 16 give (200 + 1200 - 2560 + 1280) / 5 = 24, so sqrt(24) ≈ 4.9. N must be above zero.
        /// </summary>
        private static float CalculateDispersion(double prevDispersion1, double prevMean, int prevCases1, double prevDispersion2, double prevMean2, int prevCases2, double newMean)
        {
            var newDispersion =
                Math.Sqrt((1D / (prevCases1 + prevCases2)) *
                          (Math.Pow(prevDispersion1, 2) * prevCases1 +
                           Math.Pow(prevMean, 2) * prevCases1 +
                           Math.Pow(prevDispersion2, 2) * prevCases2 +
                           Math.Pow(prevMean2, 2) * prevCases2 -
                           2 * newMean * (prevCases1 * prevMean + prevCases2 * prevMean2) +
                           (prevCases1 + prevCases2) * Math.Pow(newMean, 2)));

            return (float)newDispersion;
        }

        private void StatCBetFlop(byte boardGroupId, int cases, int opps)
        {
            List<BoardGroupStatData> boardGroupStatDatas = GetBoardStatDatas();
            BoardGroupStatData boardGroupStatData =
                boardGroupStatDatas.GetOrCreate(b => b.BoardGroupId == boardGroupId, boardGroupId);

            // When the new opportunity total would reach short.MaxValue, both increments are
            // dropped so cases and opportunities stay consistent.
            if (boardGroupStatData.Opportunites + opps < short.MaxValue)
            {
                boardGroupStatData.Cases += (ushort)cases;
                boardGroupStatData.Opportunites += (ushort)opps;
            }
        }

        private void AddCaseAndOpp(bool case_, bool opp)
        {
            Cases += case_ ? 1 : 0;
            Opportunities += opp ? 1 : 0;
        }

        /// <summary>
        /// Raises the vs-hero totals and the entry for heroId, creating that entry on the hero's
        /// first appearance.
        /// </summary>
        private void StatVsHero(bool case_, bool opp, byte heroId)
        {
            VsHeroCases += (byte)(case_ ? 1 : 0);
            VsHeroOpps += (byte)(opp ? 1 : 0);

            List<StatVsHeroData> statVsHeroData = StatVsHero();
            StatVsHeroData statVsHeroData1 =
                statVsHeroData.FirstOrDefault(s => s.HeroId == heroId);

            if (statVsHeroData1 != null)
            {
                statVsHeroData1.Increment(case_ ? 1 : 0, opp ? 1 : 0);
            }
            else
            {
                statVsHeroData.Add(new StatVsHeroData
                {
                    HeroId = heroId,
                    Cases = case_ ? 1 : 0,
                    Opps = opp ? 1 : 0
                });
            }
        }

        private List<StatVsHeroData> StatVsHero()
        {
            // Creates and stores the list on first use.
            return StatVsHeroDatas ?? (StatVsHeroDatas = new List<StatVsHeroData>());
        }

        public bool IsEmpty()
        {
            // Empty means no cases and no opportunities; nested data is not checked.
            return Cases == 0 && Opportunities == 0;
        }

        public bool IsDiagramDataEmpty()
        {
            // True when each diagram is missing or reports itself empty.
            return (PreflopDiagramData == null || PreflopDiagramData.IsEmpty()) &&
                   (PostflopDiagramData == null || PostflopDiagramData.IsEmpty());
        }

        public IEnumerable<int> GetUngroupedHands()
        {
            return new List<int> ();
        }

        /// <summary>
        /// Lazily creates the preflop diagram so callers can add to it without a null check.
        /// </summary>
        public PreflopDiagramDataMemoryLight GetPreflopDiagramData()
        {
            if (PreflopDiagramData == null)
            {
                PreflopDiagramData = new PreflopDiagramDataMemoryLight();
            }

            return PreflopDiagramData;
        }
        
        public PostflopDiagramDataMemoryLight GetPostflopDiagramData()
        {
            if (PostflopDiagramData == null)
            {
                PostflopDiagramData = new PostflopDiagramDataMemoryLight();
            }

            return PostflopDiagramData;
        }

        public struct StatDatePreiodicalResult
        {
            public int Days;
            public int Cases;
            public int Opps;
            public ushort LatestDateMask;
        }

        /// <summary>
        /// Percentage of opportunities that were cases, e.g. 3 of 12 gives 25.0; null when there
        /// are no opportunities.
        /// </summary>
        public double? StatValueDouble()
        {
            return Opportunities > 0 ? Cases / (double) Opportunities * 100 : (double?) null;
        }

        public StatValue StatValue => StatValueHelper.GetStatValue(Cases, Opportunities);

        /// <summary>
        /// Run-it-twice wins count as wins here, over all cases as the denominator.
        /// </summary>
        public StatValue WonHandStatValue => StatValueHelper.GetStatValue((double)(WonHandCases + RunItTwiceWins), (double)Cases);
        public StatValue WentToSdStatValue => StatValueHelper.GetStatValue(WentToSdCases, Cases);
        /// <summary>
        /// Wins at showdown, including run-it-twice wins, over hands that went to showdown.
        /// </summary>
        public StatValue WonAtSdStatValue => StatValueHelper.GetStatValue((double)(WonHandAtSdCases + RunItTwiceWins), (double)WentToSdCases);

        public StatValue VsHeroStatValueTotal => StatValueHelper.GetStatValue(VsHeroCases, VsHeroOpps);

        /// <summary>
        /// Hero id 0 selects the total across heroes; an unknown hero gives the value for 0 of 0.
        /// </summary>
        public StatValue VsHeroStatValue(byte heroId)
        {
            if (heroId == 0)
            {
                return VsHeroStatValueTotal;
            }

            return StatVsHeroDatas?.FirstOrDefault(s => s.HeroId == heroId)?.StatValue ?? StatValueHelper.GetStatValue(0, 0);
        }

        public int AvailableHandsCount()
        {
            return 0;
        }
        
        public List<BoardGroupStatData> GetBoardStatDatas()
        {
            // Creates and stores the list on first use.
            return BoardStatDatas ?? (BoardStatDatas = new List<BoardGroupStatData>());
        }

        public NextActionStatDataSet GetNextActionStatDatas()
        {
            return NextActionsStatDatas ?? (NextActionsStatDatas = new NextActionStatDataSet());
        }

        /// <summary>
        /// Returns null rather than creating anything, unlike GetBoardStatDatas, so reading does
        /// not add empty entries.
        /// </summary>
        public BoardGroupStatData GetBoardGroupStatData(int boardGroupId)
        {
            if (BoardStatDatas == null)
            {
                return null;
            }

            return BoardStatDatas.FirstOrDefault(b => b.BoardGroupId == boardGroupId);
        }

        /// <summary>
        /// Lazily creates the bet-sizing set used by Update.
        /// </summary>
        public BetSizingDataSet GetOrCreateBetSizingDataSet()
        {
            if (BetSizingDataSet == null)
            {
                BetSizingDataSet = new BetSizingDataSet();
            }

            return BetSizingDataSet;
        }

        /// <summary>
        /// Returns null when there is no postflop data or the filter yields no group ids; otherwise
        /// the proxy gets a back-reference to this StatData.
        /// </summary>
        public PostflopDiagramDataProxy GetPostlopDiagramDataProxy(Filter filter, bool isOmaha, Func<PostflopCellHandData, bool> handFilter = null, bool toSort = true, bool excludeIfFacedRaiseOrBet = false)
        {
            if (PostflopDiagramData == null)
            {
                return null;
            }

            // Group ids come from the filter's Omaha or hold'em list, depending on isOmaha.
            List<int> groupsIds = isOmaha ? filter.GetPostflopGroupsIdsOmaha() : filter.GetPostflopGroupsIdsHoldem();
            if (groupsIds.Count > 0)
            {
                PostflopDiagramDataProxy postflopDiagramDataProxy = PostflopDiagramData.GetDataForGroups(groupsIds, handFilter, toSort, excludeIfFacedRaiseOrBet);
                postflopDiagramDataProxy.StatData = this;

                return postflopDiagramDataProxy;
            }

            return null;
        }
    }
}
