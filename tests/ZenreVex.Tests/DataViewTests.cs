using System;
using System.Collections.Generic;
using System.Linq;
using Placeholders;
using Xunit;
using ZenreVex.DataView;
using ZenreVex.DataView.Services;
using ZenreVex.Poker.Entities;
using ZenreVex.Poker;

namespace ZenreVex.Tests
{
    public class DataViewTests
    {
        private static HandRecord Hand(DateTime time, int amountWonCents, int bigBlindCents = 100, int maxPlayers = 6, Positions position = Positions.BTN)
        {
            var hand = new HandRecord { Timestamp = time, AmountWon = amountWonCents, Stack = bigBlindCents, MaxPlayers = maxPlayers, PositionsInPot = position };
            hand.Currency = Currencies.Dollar;
            return hand;
        }

        [Fact]
        public void CashSessionsSplitWhereTheGapReachesTheBreakLimit()
        {
            var start = new DateTime(2024, 1, 1, 20, 0, 0);
            var hands = new List<HandRecord>
            {
                Hand(start, 100),
                Hand(start.AddMinutes(10), -50),
                Hand(start.AddMinutes(10 + SessionsHelper.MaxInactiveIntervalInSession.TotalMinutes), 200),
            };

            var sessions = SessionsHelper.GetSessions(hands, out var summary);

            Assert.Equal(2, sessions.Count);
            Assert.Equal(2, sessions[0].HandDatas.Count);
            Assert.Equal(TimeSpan.FromMinutes(10), sessions[0].Length);
            Assert.Equal(0.5, sessions[0].WinningsData.AmountWonInBB, 3);
            Assert.Equal(3, summary.WinningsData.HandsCount);
        }

        [Fact]
        public void WinGraphHasAPointPerHandInBigBlinds()
        {
            var start = new DateTime(2024, 1, 1, 20, 0, 0);
            var hands = new List<HandRecord> { Hand(start, 200), Hand(start.AddMinutes(1), -100), Hand(start.AddMinutes(2), 300) };
            var options = new WinGraphOptions { AmountUnits = AmountUnits.BigBlind };

            var data = WinGraphHelper.GetWinGraphViewData(hands, options, out var summary);

            // The first point is the zero line, then one point per hand, left to right.
            Assert.Equal(4, data.WinGraphPoints.Count);
            Assert.Equal(1.0, data.WinGraphPoints.Last().X, 6);
            Assert.True(data.WinGraphPoints.Skip(1).Select(p => p.X).SequenceEqual(data.WinGraphPoints.Skip(1).Select(p => p.X).OrderBy(x => x)));
            Assert.Equal(4.0, summary.NetWon, 6);
            Assert.Equal(3, summary.HandsCount);
        }

        [Fact]
        public void WinGraphVectorsBuiltFromHandsSubtractToTheHandsBetweenThem()
        {
            var start = new DateTime(2024, 1, 1, 20, 0, 0);
            var first = new DataModel.WinGraphVector() + Hand(start, 200);
            var three = first + Hand(start.AddMinutes(1), -100) + Hand(start.AddMinutes(2), 300);

            var rest = three - first;

            Assert.Equal(2, rest.HandsCount);
            Assert.Equal(2.0, rest.AmountWonInBB, 6);
        }

        [Fact]
        public void ReportRowsGroupByGameTypeAndPositionsSplitShortHandedFromFullRing()
        {
            var start = new DateTime(2024, 1, 1);
            var shortHanded = Hand(start, 100, 50, 6, Positions.CO);
            var sameGame = Hand(start.AddMinutes(1), -20, 50, 6, Positions.BB);
            var fullRing = Hand(start.AddMinutes(2), 10, 50, 9, Positions.UTG1);

            var results = new ResultsReportPolicy();
            Assert.Equal(results.GetGroup(shortHanded), results.GetGroup(sameGame));
            Assert.NotEqual(results.GetGroup(shortHanded), results.GetGroup(fullRing));

            Assert.Equal(Positions.CO, new PositionsReportPolicy().GetGroup(shortHanded));
            Assert.Null(new PositionsReportPolicy().GetGroup(fullRing));
            Assert.Equal(Positions.UTG1, new PositionsFullRingReportPolicy().GetGroup(fullRing));
        }

        [Fact]
        public void NoLimitAndPotLimitHandsOfOneStakeGiveTwoResultsRows()
        {
            string noLimit = System.IO.File.ReadAllText(System.IO.Path.Combine("Data", "Parsing", "PokerStarsCash.txt"));
            string potLimit = noLimit.Replace("#230000000001:  Hold'em No Limit", "#230000000002:  Hold'em Pot Limit");
            var reportData = new ZenreVex.DataModel.PlayerReportData();
            foreach (var hand in new[] { noLimit, potLimit }.Select(text => HandModels.HandRecord.ParseOrThrow(text)))
                reportData.Add(HandRecord.Create(hand, hand.GetPlayer("Alice"), 0, null));
            // The records reach the report as the player's statistics store them.
            reportData = global::Common.ProtoHelper.Deserialize<ZenreVex.DataModel.PlayerReportData>(global::Common.ProtoHelper.SerializeToBytes(reportData));

            var rows = reportData.CashDatas.GroupBy(new ResultsReportPolicy().GetGroup).Select(row => row.Key.ToString());

            Assert.Equal(new[] { "0.1 NL 6-max", "0.1 PL 6-max" }, rows.OrderBy(title => title));
        }

        [Fact]
        public void PreflopRangeCopiedOneCellOneWeightListsEachCellOnceAgainstTheMostPlayedOne()
        {
            // AA seen 6 times (once per combo), AKs twice out of its 4 combos: weights 100 and 50.
            var aa = new PreflopRangeCellHoldem(0);
            var aks = new PreflopRangeCellHoldem(1);
            var range = new PreflopRangeHandsCountInfo(new[] { new PreflopCellHandsCountInfo(aa, 6), new PreflopCellHandsCountInfo(aks, 2) });

            var text = new StandartSolverExporter().Export(new PreflopRangePreciseWeighter().WeightPreflopCells(range)).ToString();

            Assert.Equal("[100.00]" + string.Join(", ", aa.PossibleHands) + "[/100.00], [50.00]" + string.Join(", ", aks.PossibleHands) + "[/50.00]", text);
        }

        [Fact]
        public async System.Threading.Tasks.Task HandListLoadsTheFirstChunkThenMoreWhenScrolledToTheEnd()
        {
            var list = new ZenreVex.Common.Controls.ViewModels.ScrollableObservableCollection<int>(Enumerable.Range(0, 45).ToList());

            await list.LoadFirstPortion();
            Assert.Equal(Enumerable.Range(0, 30), list);

            list.OnVerticalScroll(500, 200, 100);
            Assert.Equal(30, list.Count);

            await list.LoadNextAsync(list.NextLoadingChunk);
            await list.LoadNextAsync(list.NextLoadingChunk);
            Assert.Equal(Enumerable.Range(0, 45), list);
        }

        [Fact]
        public void AutoImportedHandsStayUncheckedForTheirPlayersUntilAllAreSetChecked()
        {
            var hand = global::HandModels.HandRecord.ParseOrThrow(System.IO.File.ReadAllText(System.IO.Path.Combine("Data", "Parsing", "PokerStarsCash.txt")));
            var player = ZenreVex.Model.PlayerAliasKey.FromSinglePlayer(hand.Players[0].Nickname, hand.Room);
            var service = new UncheckedHandsService();
            var counts = new List<int>();
            service.UncheckedHandsCountChanged += e => { if (e.Player.Equals(player)) counts.Add(e.UncheckedHandsCount); };

            global::Common.Workflow.EventAggregator.GetEvent<ZenreVex.Import.HandAutoImported>().Publish(hand);
            Assert.Equal(1, service.GetUncheckedHandsCount(player));
            Assert.Same(hand, service.GetUncheckedHands(player).Single());

            service.SetAllHandsChecked(player);
            Assert.Equal(0, service.GetUncheckedHandsCount(player));
            Assert.Equal(new[] { 1, 0 }, counts);
        }

        [Fact]
        public void CashSessionRecordsCarryEachPlayersLinesFlagsAndRake()
        {
            HandModels.HandRecord Parsed(string folder, string name) => HandModels.HandRecord.ParseOrThrow(System.IO.File.ReadAllText(System.IO.Path.Combine("Data", folder, name)));
            var allIn = Parsed("Replayer", "PokerStarsAllIn.txt");
            // Alice opens, Bob 3-bets, Alice calls; Bob bets the flop, Alice folds; Bob pays the rake.
            var threeBet = Parsed("Parsing", "PokerStarsThreeBet.txt");
            var session = new CashSession(HandRecord.Create(allIn, allIn.GetPlayer("Alice"), 0, null));
            session.Add(threeBet, "Bob".ToNicknameRoom(Rooms.PokerStars));
            var alice = HandRecord.Create(threeBet, threeBet.GetPlayer("Alice"), 0, null);
            var bob = session.HandDatas[1];

            Assert.Equal((PreflopActionRows.RC, PostflopActionRows.F, PreflopActionFacing.Unopened), (alice.PreflopActions, alice.FlopActions, alice.PreflopFacing));
            Assert.Equal((true, false, false), (alice.IsRaisedPreflop, alice.IsThreeBet, alice.IsCbet));
            Assert.Equal((PreflopActionRows.R, PostflopActionRows.B, PreflopActionFacing.OneRaise), (bob.PreflopActions, bob.FlopActions, bob.PreflopFacing));
            Assert.Equal((true, true, true), (bob.IsRaisedPreflop, bob.IsThreeBet, bob.IsCbet));
            // The win graph reads this flag as won at showdown.
            Assert.Equal((true, false), (session.HandDatas[0].IsStealAttempt, bob.IsStealAttempt));
            Assert.Equal((0, 10), (alice.Cost, bob.Cost));
            Assert.Equal(0.10, session.WinningsData.RakePaid, 5);
        }

        private static HandModels.HandRecord Parsed(string folder, string name) => HandModels.HandRecord.ParseOrThrow(System.IO.File.ReadAllText(System.IO.Path.Combine("Data", folder, name)));

        [Fact]
        public void WentToShowdownAndAllInStreetFiltersKeepTheirHands()
        {
            // AA all in preflop against KK, a river showdown, a hand won without showdown.
            var hands = new[] { Parsed("Replayer", "PokerStarsAllIn.txt"), Parsed("Stats", "PokerStarsOpenLosesAtShowdown.txt"), Parsed("Parsing", "PokerStarsCash.txt") };
            var records = hands.Select(hand => HandRecord.Create(hand, hand.GetPlayer("Alice"), 0, null)).ToList();
            bool[] Kept(ReportHandDataFilter filter) => records.Select(filter.Hits).ToArray();

            Assert.Equal(new[] { true, true, false }, Kept(new ReportHandDataFilter { WentToShowdown = true }));
            Assert.Equal(new[] { false, false, true }, Kept(new ReportHandDataFilter { WentToShowdown = false }));
            // The filter view offers preflop as its first street choice (None: the record keeps
            // preflop as street 0).
            var preflop = new ReportHandDataActionFilterViewModel(new ReportHandDataActionFilter()).AvailableStreets[0];
            Assert.Equal(new[] { true, false, false }, Kept(new ReportHandDataFilter { ActionFilter = { AllInStreet = preflop } }));
            Assert.Equal(new[] { false, true, false }, Kept(new ReportHandDataFilter { ActionFilter = { AllInStreet = dalbeRel.Streets.River } }));
        }

        [Fact]
        public void AllInEvSharesEachPotByEquityOnTheBoardWhenTheBettingEnded()
        {
            // AA all in preflop against KK for $10 each, $0.05 dead: AA wins, KK has about 18%.
            var allIn = Parsed("Replayer", "PokerStarsAllIn.txt");
            var tabs = new HandInTabsData(allIn, "Alice", null);
            Assert.Equal(10.05, tabs.NetWon, 5);
            Assert.InRange(tabs.EvNetWon, 10.05 - 0.2 * 20.05, 10.05 - 0.16 * 20.05);
            Assert.InRange(allIn.GetPlayer("Carol").Prize, 0.16 * 20.05, 0.2 * 20.05);
            var record = HandRecord.Create(allIn, allIn.GetPlayer("Alice"), 0, null);
            Assert.InRange(new WinningsData(record).AllinEv, tabs.EvNetWon - 0.01, tabs.EvNetWon + 0.01);

            // Three all in, Alice's extra $10 returned: QQ only shares the $9 main pot, KK the $14
            // side pot too.
            var sidePot = Parsed("Replayer", "PokerStarsAllInReturned.txt");
            Assert.InRange(sidePot.GetPlayer("Bob").Prize, 0.12 * 9, 0.22 * 9);
            Assert.Equal(0, sidePot.Players.Sum(p => p.Prize), 5);
            // All in on the turn of Ah Kh 7s 2d: Bob's QhQc is out of the side pot's deck too, so
            // AcKc wins both pots on every river and QsQd has no out.
            var deadQueens = HandModels.HandRecord.ParseOrThrow(string.Join("\n",
                "PokerStars Hand #230000000005:  Hold'em No Limit ($0.05/$0.10 USD) - 2021/06/01 12:20:00 ET", "Table 'Alcor III' 6-max Seat #1 is the button",
                "Seat 1: Carol ($10.00 in chips)", "Seat 2: Bob ($3.00 in chips)", "Seat 3: Alice ($20.00 in chips)",
                "Bob: posts small blind $0.05", "Alice: posts big blind $0.10", "*** HOLE CARDS ***", "Dealt to Alice [Qs Qd]",
                "Carol: calls $0.10", "Bob: calls $0.05", "Alice: checks", "*** FLOP *** [Ah Kh 7s]", "Bob: checks", "Alice: checks", "Carol: checks",
                "*** TURN *** [Ah Kh 7s] [2d]", "Bob: bets $2.90 and is all-in", "Alice: raises $7 to $9.90", "Carol: calls $9.90 and is all-in",
                "*** RIVER *** [Ah Kh 7s 2d] [3c]", "*** SHOW DOWN ***", "Bob: shows [Qh Qc] (a pair of Queens)", "Alice: shows [Qs Qd] (a pair of Queens)",
                "Carol: shows [Ac Kc] (two pair, Aces and Kings)", "Carol collected $14 from side pot", "Carol collected $9 from main pot",
                "*** SUMMARY ***", "Total pot $23 Main pot $9. Side pot $14. | Rake $0", "Board [Ah Kh 7s 2d 3c]",
                "Seat 1: Carol (button) showed [Ac Kc] and won ($23) with two pair, Aces and Kings",
                "Seat 2: Bob (small blind) showed [Qh Qc] and lost with a pair of Queens",
                "Seat 3: Alice (big blind) showed [Qs Qd] and lost with a pair of Queens"));
            Assert.Equal(new[] { 0.0, 0, 0 }, deadQueens.Players.Select(p => p.Prize));

            // Betting to the river: no adjustment.
            Assert.Equal(0, Parsed("Stats", "PokerStarsOpenLosesAtShowdown.txt").Players.Sum(p => Math.Abs(p.Prize)));
        }

        [Fact]
        public void HideIfHeroFoldedHidesTheHudOnlyAfterTheHeroFolded()
        {
            // The hero Alice folds the flop in the first hand and takes the pot in the second.
            bool Shown(HandModels.HandRecord hand) => new StatisticsViewData { CurrentHand = hand, PlayerInHand = hand.GetPlayer("Bob") }.ShowHudConsideringFoldOptions(false);
            var config = ZenreVex.Config.ConfigHudGeneral.I;
            var (hideIfFolded, hideIfHeroFolded) = (config.HideHudIfFolded, config.HideHudIfHeroFolded);
            config.HideHudIfFolded = false;
            config.HideHudIfHeroFolded = true;
            try
            {
                Assert.Equal((false, true), (Shown(Parsed("Parsing", "PokerStarsThreeBet.txt")), Shown(Parsed("Parsing", "PokerStarsCash.txt"))));
            }
            finally
            {
                (config.HideHudIfFolded, config.HideHudIfHeroFolded) = (hideIfFolded, hideIfHeroFolded);
            }
        }

        [Fact]
        public void ReportPeriodTakesInATournamentThatRunsThroughIt()
        {
            // 5 March picked as both ends: the whole day.
            var day = new ReportDateRange { IsSpecificDatesSelected = true, DateStarts = new DateTime(2024, 3, 5), DateEnds = new DateTime(2024, 3, 5) };

            Assert.True(day.Intersects(new DateTime(2024, 3, 4, 22, 0, 0), new DateTime(2024, 3, 6, 1, 0, 0)));
            Assert.False(day.Intersects(new DateTime(2024, 3, 3, 22, 0, 0), new DateTime(2024, 3, 4, 1, 0, 0)));
        }

        [Fact]
        public void LimitFlagsKeepOnlyHandsOfTheirBettingStructure()
        {
            string noLimit = System.IO.File.ReadAllText(System.IO.Path.Combine("Data", "Parsing", "PokerStarsCash.txt"));
            string potLimit = noLimit.Replace("#230000000001:  Hold'em No Limit", "#230000000002:  Hold'em Pot Limit");
            var records = new[] { noLimit, potLimit }.Select(text => HandModels.HandRecord.ParseOrThrow(text)).Select(hand => HandRecord.Create(hand, hand.GetPlayer("Alice"), 0, null)).ToList();
            bool[] Kept(ReportHandDataFilter filter) => records.Select(filter.Hits).ToArray();

            Assert.Equal(new[] { false, true }, Kept(new ReportHandDataFilter { IsPotLimit = true }));
            Assert.Equal(new[] { true, false }, Kept(new ReportHandDataFilter { IsNoLimit = true }));
            Assert.Equal(new[] { true, true }, Kept(new ReportHandDataFilter { IsNoLimit = true, IsPotLimit = true }));
            Assert.Equal(new[] { false, false }, Kept(new ReportHandDataFilter { IsLimit = true, IsCap = true }));
        }
    }
}
