using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ActionFiltering;
using Common;
using dalbeRel;
using HandModels;
using HandTitleParsers;
using JalriVo;
using JalriVo.LiveActions;
using ZenreVex.Common;
using Xunit;
using ZenreVex.Database;

namespace ZenreVex.Tests
{
    /// <summary>
    /// Live tables: table titles read by the title parsers, and live action messages of one hand
    /// turned into hand-history text that the program's own parser reads back.
    /// </summary>
    public class LiveTablesTests
    {
        /// <summary>
        /// Live-hand processors take the HUD manager the program's start registers (HudModule). Its
        /// constructor needs WPF, which Mono lacks; without a window no HUD is shown, so an unbuilt
        /// instance stands in.
        /// </summary>
        public LiveTablesTests()
        {
            Workflow.RegisterInstance((ZenreVex.Hud.HudManager)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(ZenreVex.Hud.HudManager)));
        }

        [Fact]
        public void TableTitlesOfEachLayoutParse()
        {
            var holdem = new HoldemTitleParser().Resolve("Rio 12 - PL Omaha 0.5/1 [Fast Fold 1]");
            Assert.True(holdem.IsOmaha);
            Assert.False(holdem.IsHoldem);
            Assert.True(holdem.IsPotLimit);
            Assert.True(holdem.IsFast);

            var dash = new DashTitleParser().Resolve("Lisbon - NL Hold'em 1/2");
            Assert.Equal("Lisbon", dash.TableName);
            Assert.True(dash.IsHoldem);
            Assert.False(dash.IsTournament);

            var table = new TableTitleParser().Resolve("Sunday Cup - PLO Table 3");
            Assert.Equal("Sunday Cup", table.TableName);
            Assert.True(table.IsTournament);
            Assert.True(table.IsOmaha);
            Assert.True(table.IsPotLimit);

            var pipe = new PipeTitleParser().Resolve("Club 7 | NLH 1/2 Ante 0.2");
            Assert.Equal("Club 7", pipe.TableName);
            Assert.True(pipe.IsTournament);
            Assert.True(pipe.IsHoldem);
        }

        [Theory]
        [InlineData(ZenreVex.Poker.Rooms.PartyPoker, "Aachen - Pot Limit Omaha $0.02/$0.04", "Aachen", true)]
        [InlineData(ZenreVex.Poker.Rooms.WinningPokerNetwork, "Almaty - No Limit Hold'em $0.01/$0.02", "Almaty", false)]
        [InlineData(ZenreVex.Poker.Rooms.Winamax, "Nice 05 / NL Hold'em 0.01-0.02", "Nice 05", false)]
        [InlineData(ZenreVex.Poker.Rooms.IPoker, "Bern | PLO 0.02/0.04", "Bern", true)]
        [InlineData(ZenreVex.Poker.Rooms.Pacific, "Bogota NL Hold'em $0.01/$0.02", "Bogota NL Hold'em $0.01/$0.02", false)]
        [InlineData(ZenreVex.Poker.Rooms.BetOnline, "Rio 12 - NL Hold'em 0.5/1 [Fast Fold 1]", "Rio 12 - NL Hold'em 0.5/1 [Fast Fold 1]", false)]
        public void TableTitleOfEachRoomGivesTheTableNameAndGame(ZenreVex.Poker.Rooms room, string title, string tableName, bool isOmaha)
        {
            var parsed = App.Hud.Display.TableTitleParserRegistry.GetTableTitleParser(room).Resolve(title);

            Assert.Equal(title, parsed.Title);
            Assert.Equal(tableName, parsed.TableName);
            Assert.Equal(isOmaha, parsed.IsOmaha);
            Assert.Equal(!isOmaha, parsed.IsHoldem);
        }

        [Fact]
        public void LiveActionsOfAHandBecomeTextTheParserReadsBack()
        {
            var actions = ThreeHandedHand();

            string text = new HandHistoryTextConverter("").Convert(actions).ToString();

            Assert.Contains("Game ID: 700000001 0.5/1 Rio 12 (Hold'em) 6-max", text);
            Assert.Contains("*** FLOP ***: [Kd 7c 2s]", text);
            Assert.Contains("Player Alice bets (4)", text);
            Assert.Contains("Uncalled bet (4) returned to Alice", text);

            var hand = HandRecord.ParseOrThrow(text);
            Assert.Equal(700000001L, hand.GameNumber);
            Assert.Equal(new[] { "Alice", "Bob", "Carol" }, hand.Players.Select(p => p.Nickname));
            Assert.Equal("Kd7c2s", hand.Board.Abbreviation);
        }

        [Fact]
        public void LiveHandTextWritesAnteAndCollectsWithAPointUnderADecimalCommaCulture()
        {
            var actions = ThreeHandedHand();
            actions.StartHandLive.Ante = 0.25;
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                string text = new HandHistoryTextConverter("").Convert(actions).ToString();

                Assert.Contains("Player Bob ante (0.25)", text);
                Assert.Contains("Collects: 6.5.", text);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void VarintOfMoreThanThirtyOneBitsIsReadWhole()
        {
            // 2^35: five empty 7-bit groups, then a 1.
            var bytes = new byte[] { 0x80, 0x80, 0x80, 0x80, 0x80, 0x01 };

            Assert.Equal(1L << 35, HandFrameBuilding.VarintCodec.ReadVarInt(bytes));
            Assert.Equal(1L << 35, HandFrameBuilding.VarintCodec.ReadVarIntList(bytes.ToList()));
        }

        [Fact]
        public void VarintStillGoingOnAtItsByteLimitIsNotSteppedOver()
        {
            // 0x80 0x80 0x01 needs three bytes; stepping over a varint of at most two gives up there.
            var reader = new HudViews.ProtoReader(new byte[] { 0x80, 0x80, 0x01, 0x08 });

            Assert.False(reader.ReadToEnd());
            Assert.Equal(0, reader.Position);

            reader = new HudViews.ProtoReader(new byte[] { 0xAC, 0x02, 0x08 });
            Assert.True(reader.ReadToEnd());
            Assert.Equal(2, reader.Position);
        }

        [Fact]
        public void LiveHandWrittenAsPokerStarsTextIsReadBackByTheProgramsParser()
        {
            string text = new JalriVo.HandHistoryConverter.PokerStarsLiveHhConverter("").Convert(ThreeHandedHand()).ToString();

            var hand = HandRecord.ParseOrThrow(text);
            Assert.Equal(700000001L, hand.GameNumber);
            Assert.Equal(new[] { "Alice", "Bob", "Carol" }, hand.Players.Select(p => p.Nickname));
            Assert.Equal("Kd7c2s", hand.Board.Abbreviation);
        }

        [Fact]
        public void LiveHandSavedAsTextKeepsItsAmountsToTheCent()
        {
            // At 0.25/0.50 Alice folds, Bob completes, Carol checks; Bob bets 0.20 on the flop and
            // Carol calls; Bob bets 1 on the turn and Carol folds: Bob nets Carol's 0.70.
            var actions = ThreeHandedHand();
            actions.StartHandLive.RoomId = (int)ZenreVex.Poker.Rooms.PokerStars;
            actions.StartHandLive.SBAmount = 0.25;
            actions.StartHandLive.BBAmount = 0.5;
            var summary = new SummaryLive();
            summary.AddPotWon(2, 1.4);
            actions.Actions = new List<ILiveAction>
            {
                new ActionLive { SeatNmb = 1, Type = ActionType.Fold },
                new ActionLive { SeatNmb = 2, Type = ActionType.Call, Amount = 0.25 },
                new ActionLive { SeatNmb = 3, Type = ActionType.Check },
                new DealLive { Street = Streets.Flop, Board = Board.Parse("Kd7c2s") },
                new ActionLive { SeatNmb = 2, Type = ActionType.Bet, Amount = 0.2 },
                new ActionLive { SeatNmb = 3, Type = ActionType.Call, Amount = 0.2 },
                new DealLive { Street = Streets.Turn, Board = Board.Parse("Kd7c2s5h") },
                new ActionLive { SeatNmb = 2, Type = ActionType.Bet, Amount = 1 },
                new ActionLive { SeatNmb = 3, Type = ActionType.Fold },
                summary,
                new HandEndLive(),
            };
            string text = new HandHistoryExport.HandHistoryFormatter("PM_").FormatHandHistory(new HandState { LiveActions = actions, IsCompleted = true }.hlc());

            Assert.Contains("Collects: 1.4. Wins: 0.7", text);
            Assert.Contains("Player Carol doesn't show cards. Bets: 0.7. Collects: 0. Loses: 0.7", text);
            var parsed = HandRecord.ParseOrThrow(text);
            Assert.Equal(0.7, parsed.FindPlayer("Bob").AmountWon, 6);
            Assert.Equal(-0.7, parsed.FindPlayer("Carol").AmountWon, 6);

            // At 0.05/0.10 Alice folds, Hero Bob shoves 10.30 from the small blind and Carol folds;
            // the summary's pot won is a difference of stacks, as a screened summary gives it.
            actions.StartHandLive.SBAmount = 0.05;
            actions.StartHandLive.BBAmount = 0.1;
            actions.StartHandLive.Seats[0].IsHero = false;
            actions.StartHandLive.Seats[1].IsHero = true;
            summary = new SummaryLive();
            summary.AddPotWon(2, 10.5 - 10.3);
            actions.Actions = new List<ILiveAction>
            {
                new ActionLive { SeatNmb = 1, Type = ActionType.Fold },
                new ActionLive { SeatNmb = 2, Type = ActionType.Raise, Amount = 10.3, RaiseAmountDifference = 10.2 },
                new ActionLive { SeatNmb = 3, Type = ActionType.Fold },
                summary,
                new HandEndLive(),
            };
            text = new HandHistoryExport.HandHistoryFormatter("PM_").FormatHandHistory(new HandState { LiveActions = actions, IsCompleted = true }.hlc());

            Assert.Contains("Pot: 0.2. Rake 0", text);
            Assert.Contains("*Player Bob doesn't show cards. Bets: 0.1. Collects: 0.2. Wins: 0.1", text);
            Assert.Equal(0.1, HandRecord.ParseOrThrow(text).FindPlayer("Bob").AmountWon, 6);
        }

        [Fact]
        public void EndedLiveUpdateGoesThroughTheProcessorToASavedAndImportedHand()
        {
            string folder = Path.Combine(Path.GetTempPath(), "calsalia-live-hands");
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            var hand = ThreeHandedHand();
            hand.StartHandLive.RoomId = (int)ZenreVex.Poker.Rooms.PokerStars;

            ImportingLiveHands(() => new HandHistoryExport.DefaultLiveHandProcessor(new HandHistoryExport.LiveHandConverter(), new JalriVo.HandHistoryConverter.PokerStarsLiveHhConverter(""),
                new LiveHandsFileSaver(folder), new LiveActionPostProcessor(), ZenreVex.Common.LogSessions.Live).HandleLiveActions(hand, IntPtr.Zero));

            Assert.Contains("Hand #700000001", File.ReadAllText(Assert.Single(Directory.GetFiles(folder, "*.txt", SearchOption.AllDirectories))));
            Assert.Equal(1, "select count(*) from handhistory where gamenumber = 700000001".ExecuteInt());
        }

        [Fact]
        public void PlayersWhoFoldedTheLiveHandShowAsFoldedOnTheHud()
        {
            var actions = ThreeHandedHand();
            actions.StartHandLive.RoomId = (int)ZenreVex.Poker.Rooms.PokerStars;

            var hand = new HandHistoryExport.LiveHandConverter().Convert(new LiveActionPostProcessor().Process(actions));

            Assert.True(global::App.Hud.Display.PlayerDisplayMapper.BuildDisplayData(hand, hand.FindPlayer("Bob"), null).IsFolded);
            Assert.False(global::App.Hud.Display.PlayerDisplayMapper.BuildDisplayData(hand, hand.FindPlayer("Alice"), null).IsFolded);
        }

        [Fact]
        public void IntegratedModuleMessagesOfAHandBecomeTheLiveHandAndItsSavedText()
        {
            var start = new ZenreVex.Integration.IntegratedHandStartMsg
            {
                Room = ZenreVex.Poker.Rooms.PokerStars,
                TableHwnd = 0x2A0,
                GameNumber = 700000002,
                Date = new DateTime(2024, 3, 5, 19, 0, 0),
                TableName = "Rio 12",
                TableSize = 6,
                SBAmount = 0.5,
                BBAmount = 1,
                Seats = new List<ZenreVex.Integration.IntegratedPlayerSeatInfo>
                {
                    new ZenreVex.Integration.IntegratedPlayerSeatInfo { SeatNmb = 3, Nickname = "Alice", Stacksize = 100, IsDealer = true, IsHero = true, PocketCards = "AhKh" },
                    new ZenreVex.Integration.IntegratedPlayerSeatInfo { SeatNmb = 4, Nickname = "Bob", Stacksize = 100, PostedSmallBlind = true },
                    new ZenreVex.Integration.IntegratedPlayerSeatInfo { SeatNmb = 5, Nickname = "Carol", Stacksize = 100, PostedBigBlind = true },
                },
            };
            string folder = ZenreVex.Config.ConfigRooms.Instance.GetLiveHandsSavingDirectory(ZenreVex.Poker.Rooms.PokerStars);
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            HandRecord hand = null;

            ImportingLiveHands(() =>
            {
                var session = new LiveHandSession(start, null);
                session.OnReceived(start);
                session.OnReceived(new ZenreVex.Integration.IntegratedActionMsg { GameNumber = 700000002, SeatNmb = 3, Type = ActionType.Raise, Amount = 3 });
                session.OnReceived(new ZenreVex.Integration.IntegratedActionMsg { GameNumber = 700000002, SeatNmb = 4, Type = ActionType.Fold });
                session.OnReceived(new ZenreVex.Integration.IntegratedActionMsg { GameNumber = 700000002, SeatNmb = 5, Type = ActionType.Call, Amount = 2 });
                hand = session.OnReceived(new ZenreVex.Integration.IntegratedDealMsg { GameNumber = 700000002, Street = ZenreVex.Integration.IntegratedMessageStreets.Flop, Board = "Kd7c2s" });
                // Carol checks, Alice bets 4 and Carol folds; the hand ends with its summary (live
                // seats count from 1).
                session.OnReceived(new ZenreVex.Integration.IntegratedActionMsg { GameNumber = 700000002, SeatNmb = 5, Type = ActionType.Check });
                session.OnReceived(new ZenreVex.Integration.IntegratedActionMsg { GameNumber = 700000002, SeatNmb = 3, Type = ActionType.Bet, Amount = 4 });
                session.OnReceived(new ZenreVex.Integration.IntegratedActionMsg { GameNumber = 700000002, SeatNmb = 5, Type = ActionType.Fold });
                var summary = new SummaryLive();
                summary.AddPotWon(4, 6.5);
                summary.FindPlayerInfo(4).ReturnedBet = 4;
                session.Actions.Actions.Add(summary);
                session.Actions.Actions.Add(new HandEndLive());
                session.OnReceived(start);
            });

            // On the flop the hand stands with the live seats.
            Assert.NotNull(hand);
            Assert.Equal(700000002L, hand.GameNumber);
            Assert.Equal(new IntPtr(0x2A0), hand.TableHwnd);
            Assert.Equal(new[] { "Alice", "Bob", "Carol" }, hand.Players.Select(p => p.Nickname));
            Assert.Equal(new[] { 4, 5, 6 }, hand.Players.Select(p => p.SeatNumber));
            Assert.Equal(Streets.Flop, hand.StreetList.Last().Street);
            Assert.Equal(3, hand.StreetList.First().Actions.Count);
            // Ended, it is saved as text with the module's seats and the table's own name.
            string text = File.ReadAllText(Assert.Single(Directory.GetFiles(folder, "*.txt", SearchOption.AllDirectories)));
            Assert.Contains("Table 'Rio 12' 6-max Seat #4 is the button", text);
            Assert.Contains("Seat 6: Carol ($100 in chips)", text);
            var parsed = HandRecord.ParseOrThrow(text);
            Assert.Equal("Rio 12", parsed.TableName);
            Assert.Equal(new[] { 4, 5, 6 }, parsed.Players.Select(p => p.SeatNumber));
        }

        [Fact]
        public void LiveHandStateBecomesTheHandTheHudShows()
        {
            var info = new HandInfo();
            info.SetGameNumber(700000003);
            info.SetDate(new DateTime(2024, 3, 5, 20, 0, 0));
            info.VariantInfo.Room = ZenreVex.Poker.Rooms.PokerStars;
            info.VariantInfo.TableName = "Rio 12";
            info.VariantInfo.TableSize = 6;
            info.VariantInfo.Blinds.SmallBlind = 0.5;
            info.VariantInfo.Blinds.BigBlind = 1;
            var frame = new HandFrame { HandInfo = info };
            foreach (var (seat, nick, sb, bb) in new[] { (1, "Alice", 0.0, 0.0), (2, "Bob", 0.5, 0.0), (3, "Carol", 0.0, 1.0) })
            {
                var player = new PlayerInfo { Stack = 100, SmallBlindAmount = sb, BigBlindAmount = bb, IsDealer = seat == 1 };
                player.SetSeat(seat);
                player.PlayerInfoCommon.NickValue = nick;
                frame.State.Seating.Players.Add(new PlayerFrame { Info = player, Stack = 100 - sb - bb, InvestedAmount = sb + bb });
            }
            var state = LiveFrameConverter.BuildFrameData(frame);
            state.Info = info;
            state.TableHandle = new IntPtr(0x3B0);

            // Actions as the frames resolve them: a raise gives its street total, a call the chips added.
            state.AddAction(new ActionLive { SeatNmb = 1, Type = ActionType.Raise, Amount = 3 });
            state.AddAction(new ActionLive { SeatNmb = 2, Type = ActionType.Fold });
            state.AddAction(new ActionLive { SeatNmb = 3, Type = ActionType.Call, Amount = 2 });
            state.AddAction(new DealLive { Street = Streets.Flop, Board = Board.Parse("Kd7c2s") });

            var hand = state.hlc();

            Assert.Equal(700000003L, hand.GameNumber);
            Assert.Equal(new IntPtr(0x3B0), hand.TableHwnd);
            Assert.Equal(new[] { "Alice", "Bob", "Carol" }, hand.Players.Select(p => p.Nickname));
            Assert.Equal(Streets.Flop, state.CurrentStreet);
            Assert.Equal(3, hand.StreetList.First().Actions.Count);
            Assert.Equal(2, ((ActionLive)state.LiveActions.Actions[0]).RaiseAmountDifference);
        }

        [Fact]
        public void ScreenedSeatsOfAFrameBecomeAHandWithTheBlindsPosted()
        {
            var frame = new HandFrameBuilding.PartialHandFrame
            {
                Table = new HandFrameBuilding.TableInfo
                {
                    Room = ZenreVex.Poker.Rooms.PokerStars,
                    TableName = "Rio 12",
                    TableSize = 6,
                    Stakes = new ZenreVex.Poker.BlindSettings { SmallBlind = 1, BigBlind = 2 },
                },
                GameNumber = 41,
                Timestamp = new DateTime(2024, 3, 5, 21, 0, 0),
            };
            // The screen shows the stacks behind the blinds already posted.
            foreach (var (seat, nick, stack) in new[] { (1, "Alice", 200.0), (3, "Bob", 149.0), (5, "Carol", 98.0) })
            {
                frame.Seats.Items.Add(new HandFrameBuilding.FrameSeat
                {
                    SeatNumber = seat,
                    ParticipateInHand = true,
                    Stack = stack,
                    Dealer = seat == 1,
                    Player = new HandFrameBuilding.PlayerIdentity { Nickname = new Placeholders.NameValidator(nick) },
                });
            }

            var state = frame.ToHandState();

            Assert.Equal(42L, state.Info.GetGameNumber());
            Assert.Equal(1, state.Info.GetButtonNumber());
            var players = state.Info.Players.Players.OrderBy(p => p.SeatNmb).ToList();
            Assert.Equal(ZenreVex.Poker.Positions.BTN, players[0].Pos);
            Assert.Equal(ZenreVex.Poker.Positions.SB, players[1].Pos);
            Assert.Equal(ZenreVex.Poker.Positions.BB, players[2].Pos);
            Assert.Equal(new[] { 200.0, 150.0, 100.0 }, players.Select(p => p.Stack));
            // Three-handed the button is first to act preflop.
            Assert.Equal(1, state.HandMemory.GetNextPlayer().GetSeatNmb());
        }

        [Fact]
        public void ScreenedHandWhoseWinsDoNotAddUpIsSummedOnlyWithAPlayerLockedOutOfIt()
        {
            // Bob and Alice fold to Carol's big blind; the screen then shows Carol one chip more than
            // the pot gave her. Dave sits at seat 3 but is not dealt in.
            bool Summed(bool daveSeated)
            {
                var frame = new HandFrameBuilding.PartialHandFrame
                {
                    Table = new HandFrameBuilding.TableInfo { Room = ZenreVex.Poker.Rooms.PokerStars, TableSize = 6, Stakes = new ZenreVex.Poker.BlindSettings { SmallBlind = 1, BigBlind = 2 } },
                    GameNumber = 41,
                };
                var seats = new App.Hud.Display.SeatStacksize[6];
                foreach (var (seat, nick, stack, final) in new[] { (2, "Alice", 200.0, 200.0), (4, "Bob", 149.0, 149.0), (6, "Carol", 98.0, 102.0) })
                {
                    frame.Seats.Items.Add(new HandFrameBuilding.FrameSeat { SeatNumber = seat, ParticipateInHand = true, Stack = stack, Dealer = seat == 2, Player = new HandFrameBuilding.PlayerIdentity { Nickname = new Placeholders.NameValidator(nick) } });
                    seats[seat - 1] = new App.Hud.Display.SeatStacksize { SeatNumber = seat, Stacksize = final, IsInPlay = true };
                }
                if (daveSeated)
                    frame.Seats.Items.Add(new HandFrameBuilding.FrameSeat { SeatNumber = 3, ParticipateInHand = false, Stack = 80, Player = new HandFrameBuilding.PlayerIdentity { Nickname = new Placeholders.NameValidator("Dave") } });
                var hand = frame.ToHandState();
                hand.AddAction(new ActionLive { SeatNmb = 2, Type = ActionType.Fold });
                hand.AddAction(new ActionLive { SeatNmb = 4, Type = ActionType.Fold });
                var stacks = new App.Hud.Display.HandStacksizeState { hasBoardCards = true, seats = new App.Hud.Display.SeatStacksizes(seats) };

                var difference = App.Hud.Display.LiveHandStateDiff.CalculateStateDifference(hand, stacks, frame, new Placeholders.TableContext(ZenreVex.Poker.Rooms.PokerStars));
                return difference.pendingActions.OfType<SummaryLive>().Any();
            }

            Assert.True(Summed(daveSeated: true));
            Assert.False(Summed(daveSeated: false));
        }

        [Fact]
        public void ScreenedHandAllInPreflopIsDealtToTheRiverBeforeItsSummary()
        {
            var frame = new HandFrameBuilding.PartialHandFrame
            {
                Table = new HandFrameBuilding.TableInfo { Room = ZenreVex.Poker.Rooms.PokerMaster, TableName = "Rio 12", TableSize = 6, Stakes = new ZenreVex.Poker.BlindSettings { SmallBlind = 1, BigBlind = 2 } },
                GameNumber = 41,
            };
            var seats = new App.Hud.Display.SeatStacksize[6];
            foreach (var (seat, nick, stack, cards) in new[] { (2, "Alice", 200.0, "2c3d"), (4, "Bob", 149.0, "AhAs"), (6, "Carol", 98.0, "KhKs") })
            {
                frame.Seats.Items.Add(new HandFrameBuilding.FrameSeat { SeatNumber = seat, ParticipateInHand = true, Stack = stack, Dealer = seat == 2, PocketsAsString = cards, Player = new HandFrameBuilding.PlayerIdentity { Nickname = new Placeholders.NameValidator(nick) } });
                seats[seat - 1] = new App.Hud.Display.SeatStacksize { SeatNumber = seat, Stacksize = 0, IsInPlay = seat != 2, IsAllIn = seat != 2 };
            }
            var hand = frame.ToHandState();
            // Alice folds, Bob moves in and Carol calls with her last chips.
            hand.AddAction(new ActionLive { SeatNmb = 2, Type = ActionType.Fold });
            hand.AddAction(new ActionLive { SeatNmb = 4, Type = ActionType.Raise, Amount = 150, IsAllin = true });
            hand.AddAction(new ActionLive { SeatNmb = 6, Type = ActionType.Call, Amount = 98, IsAllin = true });
            frame.ApplyToHandState(hand);
            var stacks = new App.Hud.Display.HandStacksizeState { board = "Qd7c2s5h9d", hasBoardCards = true, seats = new App.Hud.Display.SeatStacksizes(seats) };

            var difference = App.Hud.Display.LiveHandStateDiff.CalculateStateDifference(hand, stacks, frame, new Placeholders.TableContext(ZenreVex.Poker.Rooms.PokerMaster));

            Assert.Equal(new[] { "Flop", "Turn", "River" }, difference.pendingActions.OfType<DealLive>().Select(d => d.Street.ToString()));
            var summary = difference.pendingActions.OfType<SummaryLive>().Single();
            Assert.Equal(4, summary.SummaryPlayerInfos.Single(p => p.IsWinner).SeatNmb);
            // The HUD shows each shown hand's chance to win as it stood when both were all in.
            var shown = new ZenreVex.Hud.ShowdownInfo(difference.currentHand.hlc()).GetPlayerCards();
            Assert.InRange(shown.Single(s => s.SeatNumber == 4).Winrate.Value, 79, 85);
            Assert.Equal(100, shown.Sum(s => s.Winrate.Value), 6);
        }

        [Fact]
        public void ScreenedHandEndingOnAnUncalledRiverBetGivesEachPlayerHisAmountWonAndTheBettorHisBetBack()
        {
            var frame = new HandFrameBuilding.PartialHandFrame
            {
                Table = new HandFrameBuilding.TableInfo { Room = ZenreVex.Poker.Rooms.PokerMaster, TableName = "Rio 12", TableSize = 6, Stakes = new ZenreVex.Poker.BlindSettings { SmallBlind = 1, BigBlind = 2 } },
                GameNumber = 41,
            };
            var seats = new App.Hud.Display.SeatStacksize[6];
            foreach (var (seat, nick, stack, final) in new[] { (2, "Alice", 200.0, 200.0), (4, "Bob", 149.0, 152.0), (6, "Carol", 98.0, 98.0) })
            {
                frame.Seats.Items.Add(new HandFrameBuilding.FrameSeat { SeatNumber = seat, ParticipateInHand = true, Stack = stack, Dealer = seat == 2, Player = new HandFrameBuilding.PlayerIdentity { Nickname = new Placeholders.NameValidator(nick) } });
                seats[seat - 1] = new App.Hud.Display.SeatStacksize { SeatNumber = seat, Stacksize = final, IsInPlay = seat != 2 };
            }
            var hand = frame.ToHandState();
            // Alice folds, Bob completes and Carol checks; both check to the river, where Bob bets 10
            // and Carol folds: the 10 go back to Bob.
            hand.AddAction(new ActionLive { SeatNmb = 2, Type = ActionType.Fold });
            hand.AddAction(new ActionLive { SeatNmb = 4, Type = ActionType.Call, Amount = 1 });
            hand.AddAction(new ActionLive { SeatNmb = 6, Type = ActionType.Check });
            foreach (var board in new[] { "Qd7c2s", "Qd7c2s5h", "Qd7c2s5h9d" })
            {
                hand.AddAction(new DealLive { Street = (Streets)(board.Length / 2), Board = Board.Parse(board) });
                if (board.Length < 10)
                {
                    hand.AddAction(new ActionLive { SeatNmb = 4, Type = ActionType.Check });
                    hand.AddAction(new ActionLive { SeatNmb = 6, Type = ActionType.Check });
                }
            }
            hand.AddAction(new ActionLive { SeatNmb = 4, Type = ActionType.Bet, Amount = 10 });
            hand.AddAction(new ActionLive { SeatNmb = 6, Type = ActionType.Fold });
            var stacks = new App.Hud.Display.HandStacksizeState { board = "Qd7c2s5h9d", hasBoardCards = true, seats = new App.Hud.Display.SeatStacksizes(seats) };

            var difference = App.Hud.Display.LiveHandStateDiff.CalculateStateDifference(hand, stacks, frame, new Placeholders.TableContext(ZenreVex.Poker.Rooms.PokerMaster));

            var summary = difference.pendingActions.OfType<SummaryLive>().Single();
            Assert.Equal(new double?[] { 0, 2, -2 }, new[] { 2, 4, 6 }.Select(s => summary.FindPlayerInfo(s).AmountWon));
            // Bob takes the blinds alone; his own bet comes back to him and is not part of the pot.
            Assert.Equal(4, summary.FindPlayerInfo(4).PotWon);
            // Saved as text, the 10 go back to Bob, who bet only the 2 Carol matched.
            string text = new HandHistoryExport.HandHistoryFormatter("PM_").FormatHandHistory(difference.currentHand.hlc());
            Assert.Contains("Uncalled bet (10) returned to Bob", text);
            Assert.Contains("Player Bob doesn't show cards. Bets: 2. Collects: 4. Wins: 2", text);
        }

        [Fact]
        public void ScreenedHandsReachTheTableOnceEachAndAHandWithoutNumberTakesTheOneBeforeTheNext()
        {
            var sink = new RecordingTableSink();
            var table = new Placeholders.TableContext(ZenreVex.Poker.Rooms.PokerMaster, null, sink);
            HandState Screened(long gameNumber, bool complete)
            {
                var hand = new HandState { IsCompleted = complete };
                hand.Info.SetGameNumber(gameNumber);
                table.OnHandStateReceived(new HandFrameBuilding.LiveHandReceivedArgs { TableCtx = table, Hand = hand });
                return hand;
            }

            Screened(501, true);
            Screened(501, true);
            var unnumbered = Screened(0, true);
            var next = Screened(503, false);

            Assert.Equal(new[] { 501L, 502L }, sink.Completed.Select(h => h.Info.GetGameNumber()));
            Assert.Same(unnumbered, sink.Completed[1]);
            Assert.Same(next, Assert.Single(sink.Updated));
        }

        private class RecordingTableSink : Screening.TableProxyBase
        {
            public readonly List<HandState> Completed = new List<HandState>();
            public readonly List<HandState> Updated = new List<HandState>();

            public override void HandleLiveHand(HandFrameBuilding.LiveHandReceivedArgs args) => Updated.Add(args.Hand);

            public override void HandleCompletedHand(HandFrameBuilding.CompletedHandArgs args) => Completed.Add(args.Hand);

            public override void OnTableResolutionChanged(System.Drawing.Size size) { }

            public override void HandleTableClosed(Placeholders.TableContext context) { }
        }

        [Fact]
        public void ScreenedOmahaTableWithoutAHoldemMarkGivesOmahaSettings()
        {
            var settings = new HandFrameBuilding.TableInfo
            {
                Room = ZenreVex.Poker.Rooms.PokerStars,
                TableSize = 6,
                Stakes = new ZenreVex.Poker.BlindSettings { SmallBlind = 1, BigBlind = 2 },
                IsOmaha = true,
                IsTourney = true,
            }.ToSettings();

            Assert.False(settings.GameType.IsHoldem);
            Assert.True(settings.GameType.IsOmaha);
            Assert.True(settings.GameType.IsTourney);
        }

        [Fact]
        public void TableInfoWithoutStakesStillGivesItsOtherSettings()
        {
            var settings = new HandFrameBuilding.TableInfo { Room = ZenreVex.Poker.Rooms.PokerStars, TableName = "Rio 12", TableSize = 6 }.ToSettings();

            Assert.Equal("Rio 12", settings.TableName);
            Assert.Equal(6, settings.TableSize);
        }

        [Fact]
        public void SeatPocketsThatTheHandAlsoShowsAreVerified()
        {
            var frame = new HandFrameBuilding.PartialHandFrame
            {
                Table = new HandFrameBuilding.TableInfo { Room = ZenreVex.Poker.Rooms.PokerStars, TableSize = 6, Stakes = new ZenreVex.Poker.BlindSettings { SmallBlind = 1, BigBlind = 2 } },
                GameNumber = 41,
            };
            foreach (var (seat, nick) in new[] { (1, "Alice"), (3, "Bob"), (5, "Carol") })
                frame.Seats.Items.Add(new HandFrameBuilding.FrameSeat { SeatNumber = seat, ParticipateInHand = true, Stack = 100, Dealer = seat == 1, Player = new HandFrameBuilding.PlayerIdentity { Nickname = new Placeholders.NameValidator(nick) } });
            var seats = new HandFrameBuilding.PlayerCollection();
            seats.Players.Add(new HandFrameBuilding.PlayerSeatState { Identity = new HandFrameBuilding.PlayerIdentity { SeatNumber = new Placeholders.DigitValidator(1) }, PocketCards = new Placeholders.CardsValidator("AhKd") });

            var hand = frame.ToHandState();
            hand.AddAction(new ShowedCardsLive { SeatNmb = 1, PoketCards = "AhKd" });

            seats.ApplyBindings(hand);

            Assert.True(seats.Players[0].PocketCards.Advance());
        }

        [Fact]
        public void FrameWithTheHeroAllInAndAnOpenSeatHasAPendingAction()
        {
            var frame = new HandFrameBuilding.PartialHandFrame();
            frame.Seats.Items.Add(new HandFrameBuilding.FrameSeat { SeatNumber = 1, Stack = 0, Bet = true, Player = new HandFrameBuilding.PlayerIdentity { IsHeroSeat = true } });
            frame.Seats.Items.Add(new HandFrameBuilding.FrameSeat { SeatNumber = 2 });

            Assert.True(frame.HasPendingAction());
        }

        [Fact]
        public void PacketBodyIsTheFieldItsLengthCounts()
        {
            // Field 1: header, prefix and a two-byte body, four bytes in all; field 2 follows.
            var reader = new HudViews.ProtoReader(new byte[] { 0x0A, 0x02, 0x08, 0x01, 0x10, 0x05, 0x18 });

            Assert.Equal(new byte[] { 0x0A, 0x02, 0x08, 0x01 }, reader.Current());
        }

        [Fact]
        public void DumpOfARoomStateWithAnEmptySlotLeavesThatSlotsLineEmpty()
        {
            var state = RoomState(RoomSeat(11, "Alice", 200), null, RoomSeat(12, "Bob", 150));

            string dump = HandFrameBuilding.TableStatePacket.FromState(state).AppendDump(new System.Text.StringBuilder(), state).ToString();

            var lines = dump.Substring(dump.IndexOf("Players [2]:")).Split('\n').Select(l => l.TrimEnd('\r')).Skip(2).Take(3).ToArray();
            Assert.StartsWith("uuid=11", lines[0]);
            Assert.Equal("", lines[1]);
            Assert.StartsWith("uuid=12", lines[2]);
            Assert.DoesNotContain("NEW ", dump);
        }

        [Fact]
        public void RoomStatePacketDiffersFromOneWhereAKnownPlayerHasAnotherStack()
        {
            var packet = HandFrameBuilding.TableStatePacket.FromState(RoomState(RoomSeat(11, "Alice", 200), RoomSeat(12, "Bob", 150)));

            Assert.True(packet.IsSameAs(HandFrameBuilding.TableStatePacket.FromState(RoomState(RoomSeat(11, "Alice", 200), RoomSeat(12, "Bob", 150)))));
            Assert.False(packet.IsSameAs(HandFrameBuilding.TableStatePacket.FromState(RoomState(RoomSeat(11, "Alice", 200), RoomSeat(12, "Bob", 120)))));
        }

        private static App.Choices.RoomStateChange RoomState(params App.Choices.ScPlayerState[] seats)
        {
            return new App.Choices.RoomStateChange
            {
                Room = new App.Choices.StateDetails
                {
                    Settings = new App.Choices.RoomSettings { Id = 77, TableSize = 6, SmallBlind = 1, BigBlind = 2, GameTypeName = "HOLDEM" },
                    Players = seats.ToList(),
                    GameNumber = 800000002,
                },
            };
        }

        private static App.Choices.ScPlayerState RoomSeat(long uuid, string nick, long stack)
        {
            return new App.Choices.ScPlayerState { Player = new App.Choices.CardRef { HandId = uuid, Identifier = nick, PlayerName = nick }, Stack = stack };
        }

        [Fact]
        public void SuitOfAFourColourDeckCardIsReadFromTheScreen()
        {
            var area = RelativeRect.FromPixels(10, 10, 20, 20, new System.Drawing.Size(100, 100));
            using (var screen = new System.Drawing.Bitmap(100, 100))
            {
                using (var g = System.Drawing.Graphics.FromImage(screen))
                    g.Clear(System.Drawing.Color.FromArgb(30, 60, 200));
                Assert.True(SuitDetector.DetectSuit(screen, area, out var suit));
                Assert.Equal(Suits.Diamonds, suit);

                using (var g = System.Drawing.Graphics.FromImage(screen))
                    g.Clear(System.Drawing.Color.FromArgb(220, 220, 220));
                Assert.False(SuitDetector.DetectSuit(screen, area, out _));
            }
        }

        [Fact]
        public void BetReaderCheckRejectsABetAreaWithAWarmPixel()
        {
            var screenSize = new System.Drawing.Size(720, 1280);
            // Read as a seat layout holds it: a CheckBase whose answer comes from the check itself.
            CheckBase betReader = new ZenreVex.Import.Observers.NoRedRegionCheck(RelativeRect.FromPixels(699, 832, 4, 4, screenSize));
            using (var screen = new System.Drawing.Bitmap(720, 1280))
            {
                using (var g = System.Drawing.Graphics.FromImage(screen))
                    g.Clear(System.Drawing.Color.FromArgb(40, 40, 40));
                Assert.True(betReader.Matches(screen));

                screen.SetPixel(700, 833, System.Drawing.Color.FromArgb(250, 150, 20));
                Assert.False(betReader.Matches(screen));
            }
        }

        /// <summary>
        /// Runs live-hand processors, which save and import the hands that end: into a new
        /// database, with no game type profile, so the import builds no HUD stats (their settings
        /// need WPF, which Mono lacks).
        /// </summary>
        private static void ImportingLiveHands(Action run)
        {
            DatabaseImportTests.CreateDatabaseFromNothing();
            Workflow.RegisterInstance(new PlayersBaseStatsRepository());
            var profiles = ZenreVex.Model.ConfigGameTypes.I.GameTypeProfiles.ToList();
            ZenreVex.Model.ConfigGameTypes.I.GameTypeProfiles.Clear();
            try
            {
                run();
            }
            finally
            {
                ZenreVex.Model.ConfigGameTypes.I.GameTypeProfiles.AddRange(profiles);
            }
        }

        private static LiveHandActions ThreeHandedHand()
        {
            var start = new StartHandLive
            {
                GameNumber = 700000001,
                Date = new DateTime(2024, 3, 5, 18, 30, 0),
                TableName = "Rio 12",
                TableSize = 6,
                SBAmount = 0.5,
                BBAmount = 1,
                Seats = new List<PlayerSeatInfoLive>
                {
                    new PlayerSeatInfoLive { SeatNmb = 1, Nickname = "Alice", Stacksize = 100, IsDealer = true, IsHero = true, PocketCards = "AhKh" },
                    new PlayerSeatInfoLive { SeatNmb = 2, Nickname = "Bob", Stacksize = 100, PostedSmallBlind = true },
                    new PlayerSeatInfoLive { SeatNmb = 3, Nickname = "Carol", Stacksize = 100, PostedBigBlind = true },
                },
            };
            var summary = new SummaryLive();
            summary.AddPotWon(1, 6.5);
            summary.FindPlayerInfo(1).ReturnedBet = 4;
            return new LiveHandActions
            {
                StartHandLive = start,
                Actions = new List<ILiveAction>
                {
                    new ActionLive { SeatNmb = 1, Type = ActionType.Raise, Amount = 3, RaiseAmountDifference = 3 },
                    new ActionLive { SeatNmb = 2, Type = ActionType.Fold },
                    new ActionLive { SeatNmb = 3, Type = ActionType.Call, Amount = 2 },
                    new DealLive { Street = Streets.Flop, Board = Board.Parse("Kd7c2s") },
                    new ActionLive { SeatNmb = 3, Type = ActionType.Check },
                    new ActionLive { SeatNmb = 1, Type = ActionType.Bet, Amount = 4 },
                    new ActionLive { SeatNmb = 3, Type = ActionType.Fold },
                    summary,
                    new HandEndLive(),
                },
            };
        }

        [Fact]
        public void TiedShowdownOfAPotThatSplitsToHalfACentPaysOutTheWholePot()
        {
            // The board plays for both: Bob and Carol split the 0.25 that Alice's small blind leaves.
            var pars = new ZenreVex.ParseAndProcess.AmountWonCalcPars
            {
                Room = ZenreVex.Poker.Rooms.PokerMaster,
                IsCash = true,
                HasShowdown = true,
                PokerGame = PokerGames.Holdem,
                Stakes = new ZenreVex.Poker.BlindSettings { SmallBlind = 0.05, BigBlind = 0.1 },
                Board = Board.Parse("AhKhQhJhTh"),
                Players =
                {
                    new ZenreVex.ParseAndProcess.AmountWonCalcPlayerPars { Nickname = "Alice", SeatNmb = 1, InvestmentInHand = 0.05, IsFolded = true },
                    new ZenreVex.ParseAndProcess.AmountWonCalcPlayerPars { Nickname = "Bob", SeatNmb = 2, InvestmentInHand = 0.1, WentToShowdown = true, PocketCards = "2c3d".TryParsePocketCards() },
                    new ZenreVex.ParseAndProcess.AmountWonCalcPlayerPars { Nickname = "Carol", SeatNmb = 3, InvestmentInHand = 0.1, WentToShowdown = true, PocketCards = "4c5d".TryParsePocketCards() },
                }
            };

            var result = ZenreVex.ParseAndProcess.HandHelper.CalcAmountWon(pars);

            Assert.Equal(0.25, result.PlayerResults.Sum(p => p.PotWon), 6);
            Assert.Equal(new[] { 0.12, 0.13 }, result.PlayerResults.Skip(1).Select(p => Math.Round(p.PotWon, 6)));
        }
    }
}
