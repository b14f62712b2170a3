using System;
using System.Linq;
using dalbeRel;
using Xunit;

namespace dalbeRel.Tests
{
    public class BoardTests
    {
        [Fact]
        public void ParsesAndPrintsBack()
        {
            var board = Board.Parse("AhKd7c2s9h");

            Assert.Equal("AhKd7c2s9h", board.Abbreviation);
            Assert.Equal("AhKd7c2s9h", board.ToString());
            Assert.Equal(Streets.River, board.Street);
            Assert.Equal(5, board.Cards.Count);
        }

        [Fact]
        public void IsCutToEachStreet()
        {
            var board = Board.Parse("AhKd7c2s9h");

            Assert.Null(board.GetBoardOnStreet(Streets.Preflop));
            Assert.Equal("AhKd7c", board.GetBoardOnStreet(Streets.Flop).Abbreviation);
            Assert.Equal(Streets.Flop, board.GetBoardOnStreet(Streets.Flop).Street);
            Assert.Equal("AhKd7c2s", board.GetBoardOnStreet(Streets.Turn).Abbreviation);
            Assert.Same(board, board.GetBoardOnStreet(Streets.River));
        }

        [Fact]
        public void GivesTheCardsDealtOnEachStreet()
        {
            var board = Board.Parse("AhKd7c2s9h");

            Assert.Empty(board.GetCardsDealOnStreet(Streets.Preflop));
            Assert.Equal(new[] { "Ah", "Kd", "7c" }, board.GetCardsDealOnStreet(Streets.Flop).Select(c => c.Abbreviation));
            Assert.Equal(new[] { "2s" }, board.GetCardsDealOnStreet(Streets.Turn).Select(c => c.Abbreviation));
            Assert.Equal("9h", board.GetTurnRiverCard(Streets.River).Abbreviation);
            Assert.Null(board.GetTurnRiverCard(Streets.Flop));
        }

        [Fact]
        public void StreetNotYetDealtThrows()
        {
            var flop = Board.Parse("AhKd7c");

            Assert.Throws<ArgumentException>(() => flop.GetBoardOnStreet(Streets.Turn));
            Assert.Throws<ArgumentException>(() => flop.GetCardsDealOnStreet(Streets.River));
        }

        [Fact]
        public void NoTextIsNoBoard()
        {
            Assert.Null(Board.Parse(""));
            Assert.Null(Board.Parse(null));
        }

        [Theory]
        [InlineData("AhKd")]
        [InlineData("AhKd7c2s9h3d")]
        [InlineData("AhKd7")]
        [InlineData("AhKdXc")]
        public void ParseRefusesBadText(string text)
        {
            Assert.Throws<ArgumentException>(() => Board.Parse(text));
        }
    }
}
