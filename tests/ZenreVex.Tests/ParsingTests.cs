using System.IO;
using System.Linq;
using dalbeRel;
using HandModels;
using Xunit;
using ZenreVex.ParseAndProcess;
using ZenreVex.ParseAndProcess.Helpers;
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

        [Fact]
        public void PokerStarsCashHandParsesIntoHandRecord()
        {
            var hand = HandRecord.ParseOrThrow(Sample("PokerStarsCash.txt"));

            Assert.Equal(Rooms.PokerStars, hand.Room);
            Assert.Equal(230000000001L, hand.GameNumber);
            Assert.Equal("Alcor III", hand.TableName);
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
        }

        [Fact]
        public void PokerStarsHandLightParseCountsPreflopActions()
        {
            var light = ParseLightHelper.ParseLight(new System.Text.StringBuilder(Sample("PokerStarsCash.txt")));

            Assert.Equal(230000000001L, light.GameNumber);
            Assert.Equal(3, light.PlayersParseData.Count);
            Assert.True(light.GetPlayerData("Alice").DidPfr);
            Assert.True(light.GetPlayerData("Carol").DidVpip);
            Assert.False(light.GetPlayerData("Bob").DidVpip);
        }

        [Theory]
        [InlineData("PacificCash.txt", Rooms.Pacific, 1000000001L, "Athens")]
        [InlineData("WinamaxCash.txt", Rooms.Winamax, 100001000005L, "Nice 05")]
        [InlineData("WpnCash.txt", Rooms.WinningPokerNetwork, 700000001L, "Athens")]
        [InlineData("PartyPokerCash.txt", Rooms.PartyPoker, 80000000001L, "Athens")]
        public void CashHandOfOtherRoomsParsesIntoHandRecord(string sample, Rooms room, long gameNumber, string tableName)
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
        [InlineData("PacificCash.txt", 1000000001L)]
        [InlineData("WinamaxCash.txt", 100001000005L)]
        [InlineData("WpnCash.txt", 700000001L)]
        [InlineData("PartyPokerCash.txt", 80000000001L)]
        public void HandOfOtherRoomsLightParseCountsPreflopActions(string sample, long gameNumber)
        {
            var light = ParseLightHelper.ParseLight(new System.Text.StringBuilder(Sample(sample)));

            Assert.Equal(gameNumber, light.GameNumber);
            Assert.Equal(3, light.PlayersParseData.Count);
            Assert.True(light.GetPlayerData("Alice").DidPfr);
            Assert.True(light.GetPlayerData("Carol").DidVpip);
            Assert.False(light.GetPlayerData("Bob").DidVpip);
        }

        [Fact]
        public void HandWithActionOfUnseatedPlayerIsRejected()
        {
            Assert.Throws<HandParsingException>(() => HandRecord.ParseOrThrow(Sample("PokerStarsBroken.txt")));
            Assert.Null(HandRecord.Parse(Sample("PokerStarsBroken.txt"), logErrors: false));
        }

        [Fact]
        public void PokerStarsSummaryParsesThroughDispatcher()
        {
            var summary = TournamentSummaryParseHelper.Parse(Sample("PokerStarsSummary.txt"));

            Assert.Equal(Rooms.PokerStars, summary.Room);
            Assert.Equal(3000000001L, summary.TournamentId);
            Assert.Equal(3, summary.TotalPlayers);
            Assert.Equal(4.60, summary.BuyIn, 5);
            Assert.Equal("Alice", summary.PlayerDatas.Single(p => p.IsHero).Nickname);
        }
    }
}
