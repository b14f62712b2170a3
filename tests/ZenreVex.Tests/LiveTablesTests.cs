using System;
using System.Collections.Generic;
using System.Linq;
using ActionFiltering;
using dalbeRel;
using HandModels;
using HandTitleParsers;
using JalriVo;
using JalriVo.LiveActions;
using Xunit;

namespace ZenreVex.Tests
{
    /// <summary>
    /// Live tables: table titles read by the title parsers, and live action messages of one hand
    /// turned into hand-history text that the program's own parser reads back.
    /// </summary>
    public class LiveTablesTests
    {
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
        public void LiveHandWrittenAsPokerStarsTextIsReadBackByTheProgramsParser()
        {
            string text = new JalriVo.HandHistoryConverter.PokerStarsLiveHhConverter("").Convert(ThreeHandedHand()).ToString();

            var hand = HandRecord.ParseOrThrow(text);
            Assert.Equal(700000001L, hand.GameNumber);
            Assert.Equal(new[] { "Alice", "Bob", "Carol" }, hand.Players.Select(p => p.Nickname));
            Assert.Equal("Kd7c2s", hand.Board.Abbreviation);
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
    }
}
