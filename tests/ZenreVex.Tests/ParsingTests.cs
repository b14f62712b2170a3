using System.IO;
using System.Linq;
using dalbeRel;
using HandModels;
using Xunit;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess;
using ZenreVex.ParseAndProcess.Helpers;
using ZenreVex.ParseAndProcess.Parsers.Fluent;
using ZenreVex.Poker;

namespace ZenreVex.Tests
{
    /// <summary>
    /// Hand histories of each room format (written for these tests, under Data/Parsing) read
    /// through HandRecord.Parse, the light parse and the summary dispatcher.
    /// </summary>
    public class ParsingTests
    {
        private static string Sample(string name) => File.ReadAllText(Path.Combine("Data", "Parsing", name));

        [Theory]
        [InlineData("PokerStarsCash.txt", Rooms.PokerStars, 230000000001L, "Alcor III")]
        [InlineData("PacificCash.txt", Rooms.Pacific, 1000000001L, "Athens")]
        [InlineData("WinamaxCash.txt", Rooms.Winamax, 100001000005L, "Nice 05")]
        [InlineData("WpnCash.txt", Rooms.WinningPokerNetwork, 700000001L, "Athens")]
        [InlineData("PartyPokerCash.txt", Rooms.PartyPoker, 80000000001L, "Athens")]
        [InlineData("PartyPokerV2Cash.txt", Rooms.PartyPoker, 90000000001L, "Athens")]
        [InlineData("WpnV2Cash.txt", Rooms.WinningPokerNetwork, 700000002L, "Athens")]
        [InlineData("IPokerCash.xml", Rooms.IPoker, 600000001L, "Athens")]
        [InlineData("PokerMasterCash.txt", Rooms.PokerMaster, 500000001L, "Athens")]
        public void CashHandOfEachRoomParsesIntoHandRecord(string sample, Rooms room, long gameNumber, string tableName)
        {
            var hand = HandRecord.ParseOrThrow(Sample(sample));

            Assert.Equal(room, hand.Room);
            Assert.Equal(gameNumber, hand.GameNumber);
            Assert.Equal(tableName, hand.TableName);
            Assert.Equal(0.10, hand.BigBlindAmount, 5);
            Assert.Equal(new[] { "Alice", "Bob", "Carol" }, hand.Players.Select(p => p.Nickname));
            Assert.All(hand.Players, p => Assert.Equal(10.0, p.Stack, 5));
            Assert.Equal("Alice", hand.HeroName);
            Assert.Equal("AhKh", hand.Hero.PocketCards.ToString());
            Assert.Equal(Positions.BTN, hand.FindPlayer("Alice").SeatPosition);
            Assert.Equal(Positions.BB, hand.FindPlayer("Carol").SeatPosition);
            Assert.Equal(Streets.Flop, hand.LastStreet);
            Assert.Equal("Kd7c2s", hand.Board.Abbreviation);
            Assert.Equal("Raise Fold Call Check Bet Fold", string.Join(" ", hand.StreetList.SelectMany(s => s.Actions).Select(a => a.Type)));
            Assert.Equal(0.65, hand.Pot, 5);
            Assert.False(hand.IsShowdown);
            Assert.Equal(0.35, hand.FindPlayer("Alice").AmountWon, 5);
            Assert.Equal(-0.30, hand.FindPlayer("Carol").AmountWon, 5);
        }

        [Theory]
        [InlineData("PokerStarsCash.txt", 230000000001L)]
        [InlineData("PacificCash.txt", 1000000001L)]
        [InlineData("WinamaxCash.txt", 100001000005L)]
        [InlineData("WpnCash.txt", 700000001L)]
        [InlineData("PartyPokerCash.txt", 80000000001L)]
        [InlineData("PartyPokerV2Cash.txt", 90000000001L)]
        [InlineData("WpnV2Cash.txt", 700000002L)]
        [InlineData("IPokerCash.xml", 600000001L)]
        [InlineData("PokerMasterCash.txt", 500000001L)]
        public void HandOfEachRoomLightParseCountsPreflopActions(string sample, long gameNumber)
        {
            var light = ParseLightHelper.ParseLight(new System.Text.StringBuilder(Sample(sample)));

            Assert.Equal(gameNumber, light.GameNumber);
            Assert.Equal(3, light.PlayersParseData.Count);
            Assert.True(light.GetPlayerData("Alice").DidPfr);
            Assert.True(light.GetPlayerData("Carol").DidVpip);
            Assert.False(light.GetPlayerData("Bob").DidVpip);
        }

        [Theory]
        [InlineData("PartyPokerCash.txt", 80000000001L)]
        [InlineData("PartyPokerV2Cash.txt", 90000000001L)]
        public void PartyPokerHandWithALineBeforeTheHeaderLightParses(string sample, long gameNumber)
        {
            var light = ParseLightHelper.ParseLight(new System.Text.StringBuilder("Game #1 starts.\n" + Sample(sample)));

            Assert.Equal(gameNumber, light.GameNumber);
            Assert.Equal(3, light.PlayersParseData.Count);
        }

        [Fact]
        public void AmountWithASingleZeroFractionIsRead()
        {
            Assert.Equal(1.0, new ZenreVex.ParseAndProcess.Parsers.StringReader("$1.0 to Bob").ReadDouble(), 5);
        }

        [Theory]
        [InlineData("PartyPokerCash.txt", typeof(PartyPokerParser))]
        [InlineData("PartyPokerV2Cash.txt", typeof(PartyPokerParserV2))]
        [InlineData("WpnCash.txt", typeof(WPNParser))]
        [InlineData("WpnV2Cash.txt", typeof(WpnParserV2))]
        [InlineData("IPokerCash.xml", typeof(IPokerParser))]
        [InlineData("PokerMasterCash.txt", typeof(PokerMasterHMParser))]
        public void ParserIsDetectedFromTheTextsFormat(string sample, System.Type parserType)
        {
            var helper = new ParseHelper();

            HandRecord.ParseOrThrow(Sample(sample), parseHelper: helper);

            Assert.IsType(parserType, helper.LastParser);
        }

        [Fact]
        public void HandWithActionOfUnseatedPlayerIsRejected()
        {
            Assert.Throws<HandParsingException>(() => HandRecord.ParseOrThrow(Sample("PokerStarsBroken.txt")));
            Assert.Null(HandRecord.Parse(Sample("PokerStarsBroken.txt"), logErrors: false));
        }

        [Fact]
        public void TextOfNoKnownFormatIsRejectedByBothDispatchers()
        {
            const string text = "Some text\nthat is no hand history";

            var error = Assert.Throws<HandParsingException>(() => HandRecord.ParseOrThrow(text, parseHelper: new ParseHelper()));
            Assert.Contains("No appropriate parser", error.Message);
            Assert.Throws<System.InvalidOperationException>(() => TournamentSummaryParseHelper.Parse(text));
        }

        [Fact]
        public void PartyPokerV2HandWithoutWinnerIsRejected()
        {
            var unfinished = string.Join("\n", Sample("PartyPokerV2Cash.txt").Replace("\r", "").Split('\n').TakeWhile(l => !l.StartsWith("** Summary")));

            var error = Assert.Throws<HandParsingException>(() => HandRecord.ParseOrThrow(unfinished, parseHelper: new ParseHelper()));
            Assert.IsType<System.InvalidOperationException>(error.InnerException);
            Assert.Contains("incomplete", error.InnerException.Message);
        }

        [Theory]
        [InlineData("PokerStarsSummary.txt", Rooms.PokerStars, 3000000001L, 3, 4.60, 1, 9.66)]
        [InlineData("PacificSummary.txt", Rooms.Pacific, 4000000001L, 3, 10.0, 2, 12.0)]
        [InlineData("WinamaxSummary.txt", Rooms.Winamax, 500000001L, 3, 4.60, 2, 6.0)]
        public void SummaryOfEachRoomParsesThroughDispatcher(string sample, Rooms room, long tournamentId, int totalPlayers, double buyIn, int place, double prize)
        {
            var summary = TournamentSummaryParseHelper.Parse(Sample(sample));

            Assert.Equal(room, summary.Room);
            Assert.Equal(tournamentId, summary.TournamentId);
            Assert.Equal(totalPlayers, summary.TotalPlayers);
            Assert.Equal(buyIn, summary.BuyIn, 5);
            var hero = summary.PlayerDatas.Single(p => p.IsHero);
            Assert.Equal("Alice", hero.Nickname);
            Assert.Equal(place, hero.Place);
            Assert.Equal(prize, hero.Prize, 5);
        }

        [Fact]
        public void PokerTrackerSummaryTakesRoomFromSiteLine()
        {
            var summary = TournamentSummaryParseHelper.Parse(Sample("PokerTrackerSummary.txt"));

            Assert.True(summary.IsImportedFromPT4);
            Assert.Equal(Rooms.PokerStars, summary.Room);
            Assert.Equal(3000000002L, summary.TournamentId);
            Assert.Equal(3, summary.TotalPlayers);
            Assert.Equal(0.40, summary.Rake, 5);
            Assert.Equal(new[] { "Alice", "Bob", "Carol" }, summary.PlayerDatas.OrderBy(p => p.Place).Select(p => p.Nickname));
            Assert.Equal(4.14, summary.PlayerDatas.Single(p => p.Place == 2).Prize, 5);
        }

        [Fact]
        public void PlayerCallingAPreflopAllInRaiseDidNotLimp()
        {
            // A line without an action type (a WPN "allin") that tops the blinds raises the pot.
            var data = new[]
            {
                new ActionParsedData { Nickname = "Alice", IsAllin = true, Amount = 20 },
                new ActionParsedData { Nickname = "Bob", Type = ActionTypes.Call, Amount = 20 },
            }.ToList().GetPlayerLightParseData("Carol");

            Assert.True(data.Single(p => p.Nickname == "Alice").DidPfr);
            Assert.False(data.Single(p => p.Nickname == "Bob").DidLimp);
            Assert.False(data.Single(p => p.Nickname == "Bob").HadLimpOpp);
        }

        [Fact]
        public void CardsMuckedAtTheSummaryOfAFiveCardOmahaHandAreReadAllFive()
        {
            var hand = HandRecord.ParseOrThrow(Sample("WpnV2Cash.txt").Replace("Holdem (No Limit)", "5Card Omaha (Pot Limit)")
                .Replace("[Ah Kh]", "[Ah Kh Qh Jh Th]").Replace("Carol (big blind) folded on the Flop", "Carol (big blind) mucked [9d 8d 6d 5d 4d]"));

            Assert.Equal("9d8d6d5d4d", hand.FindPlayer("Carol").PocketCards.ToString());
        }

        [Fact]
        public void WpnV2LightParseFindsTheSmallBlindWhoHadNoLimpChance()
        {
            var light = ParseLightHelper.ParseLight(new System.Text.StringBuilder(Sample("WpnV2Cash.txt").Replace("Alice raises $0.20 to $0.30", "Alice folds")));

            Assert.False(light.GetPlayerData("Bob").HadLimpOpp);
        }

        [Fact]
        public void TenWrittenWithTwoDigitsIsReadUpToItsSuit()
        {
            var reader = new ZenreVex.ParseAndProcess.Parsers.StringReader("10h Js");

            Assert.Equal("Th", reader.ReadCardTenAsDigit().ToString());
            Assert.Equal("Js", reader.Skip(1).ReadCard().ToString());
        }

        [Fact]
        public void PackedDateIncrementedByDaysKeepsItsYearAndRollsOverTheYearEnd()
        {
            // Year 2015 (5 after 2010) in the bits above the day of the year.
            ushort firstOfFebruary = (5 << 9) | 32, twentySixthOfDecember = (5 << 9) | 360;

            Assert.Equal(new System.DateTime(2015, 2, 11), firstOfFebruary.IncrementDays(10).ToDateTime());
            Assert.Equal(new System.DateTime(2016, 1, 5), twentySixthOfDecember.IncrementDays(10).ToDateTime());
        }
    }
}
