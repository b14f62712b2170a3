using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common;
using dalbeRel;
using h2ncoreNet;
using HandModels;
using Xunit;
using ZenreVex.Analyzing;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Packages;
using ZenreVex.Poker;

namespace ZenreVex.Tests
{
    /// <summary>
    /// The statistics step itself (filter checks through FilterCheckProxyConverter) reads
    /// ConfigPostflopDiagram, whose settings hold WPF brushes, and deep-clones ActionInFilter, whose
    /// description methods return WPF inlines, so it does not run under Mono; these tests take a
    /// player's statistics as the step leaves them (StatData per filter short id), and check a
    /// filter's hand-strength condition with the analyzer the step uses.
    /// </summary>
    public class StatsTests
    {
        [Fact]
        public void ExpressionStatEvaluatesOverPlayersStatistics()
        {
            DatabaseImportTests.CreateDatabaseFromNothing();
            var filterIds = new FilterIdRepository().Load() as FilterIdRepository;
            Workflow.RegisterInstance(filterIds);
            const int raisesPreflop = 1101, callsPreflop = 1102;
            var stats = new GameTypeStatData();
            stats.AddStatData(raisesPreflop, new StatData { Cases = 2, Opportunities = 3 });
            stats.AddStatData(callsPreflop, new StatData { Cases = 1, Opportunities = 4, WentToSdCases = 1 });

            var expression = new StatisticalExpression($"cases({raisesPreflop}) + cases({callsPreflop}) + wenttosdcases({callsPreflop})", raisesPreflop, callsPreflop);

            Assert.Equal(4, Convert.ToInt32(ExpressionHelper.Evaluate(expression, stats)));
            Assert.Equal(66.67, Convert.ToDouble(ExpressionHelper.Evaluate(new StatisticalExpression($"value({raisesPreflop})", raisesPreflop), stats)), 2);
        }

        [Fact]
        public void HandStrengthConditionOfFilterMatchesOnlyThePlayersHoldingIt()
        {
            var overpairOnFlop = new Filter();
            overpairOnFlop.HandStregth.Card.Items.Add(new HandStrengthCardCell { FlopRelevantHandValueMask = RelevantHandValue.OverPair });
            HandStrengthProxy condition = overpairOnFlop.HandStregth.Card.GetHandStrengthProxy();
            // Alice's AK makes top pair on K72; on 782 her AA and Carol's KK are overpairs; Bob's
            // and (in the first hand) Carol's cards are unknown.
            var hands = new[] { Path.Combine("Parsing", "PokerStarsCash.txt"), Path.Combine("Replayer", "PokerStarsAllIn.txt") }
                .Select(file => HandRecord.ParseOrThrow(File.ReadAllText(Path.Combine("Data", file))));

            var matches = hands.SelectMany(hand =>
            {
                var analyzer = new HandStrengthAnalyzer(hand.Players, hand.Board?.Cards, hand.Details.TableType.GameType);
                return hand.Players.Where(p => analyzer.HitsCase(condition, p.Nickname)).Select(p => hand.GameNumber + " " + p.Nickname);
            });

            Assert.Equal(new[] { "230000000002 Alice", "230000000002 Carol" }, matches);
        }

        [Fact]
        public void PotLimitGameTypeLiesInsideTheNoLimitOrPotLimitOne()
        {
            var potLimit = new GameTypesRange { IsNoLimitOrPotLimit = false, IsPotLimit = true };

            Assert.True(potLimit.IsSubtypeOf(new GameTypesRange()));
        }

        [Fact]
        public void LastBitsOfAByteAreOnlyItsLowestBits()
        {
            Assert.Equal(0b101, ((byte)0b11010101).LastBits(3));
        }

        [Fact]
        public void EachPositionsNameInAPackCellNamesTheStatByThatOnePosition()
        {
            foreach (string name in Enum.GetNames(typeof(Positions)).Where(n => n != nameof(Positions.None)))
            {
                Assert.True(PackageCellDataReader.TryReadPositions(name, out Positions position), name);
                var stat = new Filter { Name = "VPIP" };
                new StatChanges { PlayerPositions = position }.ApplyToFilter(stat);

                Assert.Equal("VPIP [" + name + "]", stat.Name);
            }
        }

        /// <summary>
        /// The proxy FilterCheckProxyConverter makes of a filter with one preflop action row (the
        /// converter itself clones the row through protobuf, which reaches WPF under Mono).
        /// </summary>
        private static FilterCheckProxy PreflopLine(params ActionInFilter[] actions)
        {
            var row = new ActionRow(actions);
            return new FilterCheckProxy
            {
                BaseFilter = new Filter(),
                LastActionStreet = Streets.Preflop,
                LastStreet = Streets.Preflop,
                IsFullPreflopRange = true,
                StreetActions =
                {
                    new StreetInFilter
                    {
                        Street = Streets.Preflop, HasAction = true, IsLastStreet = true,
                        ActionsCase = { new ActionInFilterRow { Actions = row.Actions, ActionsHash = row.GetActionsHash() } },
                        HitActionHashes = { row.GetActionsHash() },
                    }
                }
            };
        }

        [Fact]
        public void PreflopActionLineOfFilterMatchesOnlyTheHandPlayingIt()
        {
            var raiseFoldCall = HandRecord.ParseOrThrow(File.ReadAllText(Path.Combine("Data", "Parsing", "PokerStarsCash.txt")));
            var foldRaiseFold = HandRecord.ParseOrThrow(File.ReadAllText(Path.Combine("Data", "Replayer", "PokerStarsSmallBlindRaise.txt")));
            Assert.Contains("RFC", ActionSubsBuilder.BuildSubs(raiseFoldCall.StreetList)[Streets.Preflop].Keys);
            Assert.DoesNotContain("RFC", ActionSubsBuilder.BuildSubs(foldRaiseFold.StreetList)[Streets.Preflop].Keys);

            // Alice, the hero in both hands, opens and is called, or folds before a raise.
            var opens = PreflopLine(new ActionInFilter(ActionTypes.Raise), new ActionInFilter(ActionTypes.Fold, false), new ActionInFilter(ActionTypes.Call, false));
            var foldsFirst = PreflopLine(new ActionInFilter(ActionTypes.Fold), new ActionInFilter(ActionTypes.Raise, false), new ActionInFilter(ActionTypes.Fold, false));

            Assert.Equal(new[] { "Alice" }, new HandAnalyzer(raiseFoldCall).CheckCases(opens));
            Assert.Null(new HandAnalyzer(foldRaiseFold).CheckCases(opens));
            Assert.Equal(new[] { "Alice" }, new HandAnalyzer(foldRaiseFold).CheckCases(foldsFirst));
            Assert.Null(new HandAnalyzer(raiseFoldCall).CheckCases(foldsFirst));
        }

        [Fact]
        public void PreflopRangeWithoutCardConditionsMatchesThePlayerInItInAHandEndingPreflop()
        {
            var foldRaiseFold = HandRecord.ParseOrThrow(File.ReadAllText(Path.Combine("Data", "Replayer", "PokerStarsSmallBlindRaise.txt")));
            // The range holds only Alice's 72o; an empty card condition gives the empty expression
            // the converter passes on with a partial range.
            var foldsFirst = PreflopLine(new ActionInFilter(ActionTypes.Fold), new ActionInFilter(ActionTypes.Raise, false), new ActionInFilter(ActionTypes.Fold, false));
            foldsFirst.IsFullPreflopRange = false;
            foldsFirst.HasHandStrengthConditions = true;
            foldsFirst.RequireKnownHand = true;
            foldsFirst.PreflopRangeMask = new System.Collections.BitArray(169) { [foldRaiseFold.Players.First(p => p.Nickname == "Alice").Index] = true };
            foldsFirst.HandStrengthProxy = new Filter().HandStregth.Card.GetHandStrengthProxy();

            Assert.Equal(new[] { "Alice" }, new HandAnalyzer(foldRaiseFold).CheckCases(foldsFirst));
            var alice = Assert.Single(new HandAnalyzer(foldRaiseFold).CheckFilterExtraData(foldsFirst));
            Assert.Equal(("Alice", true, true, true), (alice.Key, alice.Value.HitCaseOpp.Hit, alice.Value.HitCaseOpp.Case, alice.Value.HitCaseOpp.Opp));
        }

        [Fact]
        public void VillainsOpenRaisesGiveTheirActionProfitVsTheHeroAndByBetSize()
        {
            DatabaseImportTests.CreateDatabaseFromNothing();
            Workflow.RegisterInstance(new FilterIdRepository().Load() as FilterIdRepository);
            // Bob opens against the hero Alice: to 2 BB, taking the blinds (+1.5 BB from his raise
            // on), then to 3 BB, losing 7 BB at showdown.
            var opens = PreflopLine(new ActionInFilter(ActionTypes.Raise));
            opens.VsHeroFilter = true;
            opens.BetSizingOptions = new List<BetSizingOption>
            {
                new BetSizingOption { IdShort = 1, ActionType = ActionTypes.Raise, HandStage = HandStage.Preflop, AmountRange = new Range(0, 2.5), InBB = true },
                new BetSizingOption { IdShort = 2, ActionType = ActionTypes.Raise, HandStage = HandStage.Preflop, AmountRange = new Range(2.5), InBB = true },
            };
            var graph = new FiltersGraph(new Dictionary<int, ObjectReference<FilterCheckProxy>> { [opens.BaseFilter.Id] = new ObjectReference<FilterCheckProxy>(opens) }, new Dictionary<int, List<int>>());
            var bob = new PlayerStatisticsData();
            HandRecord lastHand = null;
            foreach (var (handId, file) in new[] { (1, "PokerStarsOpenTakesBlinds.txt"), (2, "PokerStarsOpenLosesAtShowdown.txt") })
            {
                lastHand = HandRecord.Create(handId, Rooms.PokerStars, File.ReadAllText(Path.Combine("Data", "Stats", file)));
                HandBatchWriter.A(bob, Assert.Single(new FilterResultBuilder().A(lastHand, null, graph).fss), lastHand, true);
            }

            StatData stat = bob.GetFilterStatDataOrCreate(opens.BaseFilter.Id, lastHand.GameTypeProfile.Id).StatData;
            Assert.Equal(-5.5, stat.ActionProfit, 3);
            Assert.Equal(4.25, stat.ActionProfitDispersion, 3);
            byte alice = Workflow.Get<HeroIdProvider>().GetHeroId(lastHand.Hero.ToNicknameRoom(Rooms.PokerStars));
            Assert.NotEqual(0, alice);
            Assert.Equal(2, stat.VsHeroStatValue(alice).Cases);
            // Each raise is a case of its own size and an opportunity for both; Bob's queens, known
            // from the showdown, enter the diagram under the 3 BB size.
            Assert.Equal(new[] { "1: 1/2 1.5", "2: 1/2 -7" }, stat.BetSizingDataSet.Datas.Select(d => $"{d.Id}: {d.CaseOpps.Cases}/{d.CaseOpps.Opps} {d.ActionProfit:0.#}"));
            PreflopCellHandData queens = Assert.Single(stat.PreflopDiagramData.PreflopCellDatas);
            Assert.Equal((2, alice, -7f), (queens.BetSizingId, queens.HeroId, queens.ActionProfit));
        }

        private class CountingWorker : ZenreVex.Import.EnumerationWorkerThreaded<int>
        {
            public int Handled;

            public CountingWorker(IEnumerable<int> items, int threadsCount) : base(items.GetEnumerator(), threadsCount)
            {
            }

            public override void Handle(int item)
            {
                // Long enough that the hands outlast the start of the threads.
                System.Threading.Thread.Sleep(20);
                System.Threading.Interlocked.Increment(ref Handled);
            }
        }

        [Fact]
        public void StatsBuiltOnSeveralThreadsReportCompletedOnceEveryHandIsHandled()
        {
            var worker = new CountingWorker(Enumerable.Range(0, 60), 3);
            var completed = new System.Threading.ManualResetEventSlim();
            int completions = 0;
            worker.Completed += w => { System.Threading.Interlocked.Increment(ref completions); completed.Set(); };

            worker.Start();

            Assert.True(completed.Wait(5000));
            Assert.Equal((60, 1), (worker.Handled, completions));
        }

        [Fact]
        public void TheSamePlayersOfAHandListedInAnotherOrderAreFoundAsTheSameSetInAHashSet()
        {
            var hand = HandRecord.ParseOrThrow(File.ReadAllText(Path.Combine("Data", "Parsing", "PokerStarsCash.txt")));
            var players = ActionFiltering.HandPlayers.FromRecord(hand);
            var reversed = new ActionFiltering.HandPlayers { Players = Enumerable.Reverse(players.Players).ToList() };
            Assert.Equal(players, reversed);

            Assert.Contains(reversed, new HashSet<ActionFiltering.HandPlayers> { players });
        }
    }
}
