using System;
using dalbeRel;
using Xunit;

namespace dalbeRel.Tests
{
    public class CardTests
    {
        [Fact]
        public void ParsesAndPrintsBack()
        {
            var card = Card.Parse("Td");

            Assert.Equal(CardRanks.Ten, card.Rank);
            Assert.Equal(Suits.Diamonds, card.Suit);
            Assert.Equal("Td", card.ToString());
            Assert.Equal("Ts", new Card(CardRanks.Ten, Suits.Spades).Abbreviation);
        }

        [Fact]
        public void FromCardIndexRunsRanksFastestAndSuitsEveryThirteen()
        {
            Assert.Equal("3h", Card.FromCardIndex(27).ToString());
            Assert.Equal("As", Card.FromCardIndex(51).ToString());
            Assert.Equal(4096u, Card.FromCardIndex(12).RankMask);
        }

        [Theory]
        [InlineData("1h")]
        [InlineData("Ax")]
        [InlineData("A")]
        [InlineData("Ahh")]
        [InlineData(null)]
        public void TryParseRefusesBadText(string text)
        {
            Card card;
            Assert.False(Card.TryParse(text, out card));
            Assert.Null(card);
        }

        [Fact]
        public void ParseThrowsOnBadCharacters()
        {
            Assert.Throws<InvalidOperationException>(() => Card.Parse('X', 'h'));
            Assert.Throws<ArgumentException>(() => Card.Parse("Kz"));
        }

        [Fact]
        public void EqualsAndOrdersByRankThenSuit()
        {
            Assert.Equal(Card.Parse("Ah"), new Card(CardRanks.Ace, Suits.Hearts));
            Assert.True(Card.Parse("Kc").CompareTo(Card.Parse("Ac")) < 0);
            Assert.True(Card.Parse("Ad").CompareTo(Card.Parse("Ac")) > 0);
        }
    }
}
