using dalbeRel;
using Xunit;

namespace dalbeRel.Tests
{
    public class StreetsTests
    {
        [Fact]
        public void NextStreetStepsUpToTheRiver()
        {
            Assert.Equal(Streets.Flop, Streets.Preflop.NextStreet());
            Assert.Equal(Streets.Turn, Streets.Flop.NextStreet());
            Assert.Equal(Streets.River, Streets.Turn.NextStreet());
            Assert.Null(Streets.River.NextStreet());
            Assert.Null(Streets.Undefined.NextStreet());
        }

        [Fact]
        public void EverySpellingReachesTheSameStreet()
        {
            Assert.Equal(Streets.Preflop, Streets.PreFlop);
            Assert.Equal(Streets.Preflop, Streets.Pre);
            Assert.Equal(Streets.Flop, Streets.PreTurn);
            Assert.Equal(Streets.Turn, Streets.PreRiver);
            Assert.Equal(PokerGames.TexasHoldem, PokerGames.NLHE);
            Assert.Equal(PokerGames.OmahaFive, PokerGames.FiveCardOmaha);
            Assert.Equal(PokerGames.ShortDeck, PokerGames.Shortdeck);
            Assert.Equal(PokerGames.ShortDeckSbt, PokerGames.ShortDeckSBT);
        }

        [Fact]
        public void StreetOfABoardIsItsCardCount()
        {
            // Callers cast a board string's length / 2 to a street.
            Assert.Equal(Streets.Flop, (Streets)("AhKd7c".Length / 2));
            Assert.Equal(Streets.River, (Streets)("AhKd7c2s9h".Length / 2));
        }

        [Fact]
        public void StreetNamesPrintAsHandHistoryHeaders()
        {
            // Hand-history export writes "*** FLOP ***" from the street's name.
            Assert.Equal("FLOP", Streets.Flop.ToString().ToUpper());
            Assert.Equal("TURN", Streets.Turn.ToString().ToUpper());
            Assert.Equal("RIVER", Streets.River.ToString().ToUpper());
        }
    }
}
