using System;
using System.Collections.Generic;
using System.Linq;
using dalbeRel;
using Xunit;

namespace dalbeRel.Tests
{
    public class HandEvaluationTests
    {
        private static List<Card> Cards(string text)
        {
            return Enumerable.Range(0, text.Length / 2).Select(i => Card.Parse(text.Substring(i * 2, 2))).ToList();
        }

        private static int Rank(string pockets, string board, PokerGames game = PokerGames.Holdem)
        {
            return HandEvaluationHelper.EvaluateHandRank(Cards(pockets), Cards(board), game);
        }

        private static PokerHands Kind(string pockets, string board, PokerGames game = PokerGames.Holdem)
        {
            return HandEvaluationHelper.EvaluatePokerHand(Cards(pockets), Cards(board), game);
        }

        [Fact]
        public void NamesTheBestHandOfSevenCards()
        {
            Assert.Equal(PokerHands.HighCard, Kind("Ah3d", "Kc9s7h5c2d"));
            Assert.Equal(PokerHands.Pair, Kind("Ah3d", "Ac9s7h5c2d"));
            Assert.Equal(PokerHands.TwoPairs, Kind("Ah9d", "Ac9s7h5c2d"));
            Assert.Equal(PokerHands.ThreeOfAKind, Kind("AhAd", "Ac9s7h5c2d"));
            Assert.Equal(PokerHands.Straight, Kind("6h8d", "Ac9s7h5c2d"));
            Assert.Equal(PokerHands.Flush, Kind("Kc3c", "Ac9s7h5c2c"));
            Assert.Equal(PokerHands.FullHouse, Kind("AhAd", "Ac9s9h5c2d"));
            Assert.Equal(PokerHands.FourOfAKind, Kind("AhAd", "AcAs9h5c2d"));
            Assert.Equal(PokerHands.StraightFlush, Kind("6c8c", "9c7c5c2d3h"));
        }

        [Fact]
        public void OrdersHandKinds()
        {
            const string board = "9c7c5cAs9h";
            Assert.True(Rank("6c8c", board) > Rank("9s9d", board));   // straight flush over quads
            Assert.True(Rank("9s9d", board) > Rank("AhAd", board));   // quads over full house
            Assert.True(Rank("AhAd", board) > Rank("Kc2c", board));   // full house over flush
            Assert.True(Rank("Kc2c", board) > Rank("6h8d", board));   // flush over straight
            Assert.True(Rank("6h8d", board) > Rank("9dKh", board));   // straight over trips
        }

        [Fact]
        public void KickersDecideEqualHands()
        {
            const string board = "Ah9c7d4s2h";
            Assert.True(Rank("AcKd", board) > Rank("AdQh", board));
            // the fifth card decides, a sixth does not
            Assert.True(Rank("Ac8d", "AhJc9d4s2h") > Rank("Ad7h", "AhJc9d4s2h"));
            Assert.Equal(Rank("Ac3d", "AhKcQd9s7h"), Rank("Ad2h", "AhKcQd9s7h"));
            // two pairs with the same pairs: the fifth card decides
            Assert.True(Rank("AcKd", "QhQs9h9c2d") > Rank("KcJh", "QhQs9h9c2d"));
        }

        [Fact]
        public void TheWheelIsTheLowestStraight()
        {
            Assert.Equal(PokerHands.Straight, Kind("Ah2d", "3c4s5hKcQd"));
            Assert.True(Rank("Ah2d", "3c4s5hKcQd") < Rank("6h2d", "3c4s5hKcQd"));
            Assert.True(Rank("Ah2d", "3c4s5hKcQd") > Rank("KhKd", "3c4s5hKcQd"));
            // A-K-Q-J-T is the highest, the ace does not wrap around (Q-K-A-2-3)
            Assert.Equal(PokerHands.HighCard, Kind("Ah2d", "3cKsQh8c9d"));
        }

        [Fact]
        public void ABoardThatPlaysSplitsThePot()
        {
            const string board = "AhKhQhJhTh";
            Assert.Equal(Rank("2c3d", board), Rank("4s5c", board));
            Assert.Equal(Rank("Ac8d", "KsKd7h7c2s"), Rank("As8h", "KsKd7h7c2s"));
        }

        [Fact]
        public void OmahaUsesExactlyTwoPocketCardsAndThreeFromTheBoard()
        {
            // Four hearts on board and one in hand: a flush in hold'em, no flush in Omaha.
            Assert.Equal(PokerHands.Flush, Kind("Ah2c", "Kh9h7h4hJc"));
            Assert.NotEqual(PokerHands.Flush, Kind("Ah2c3d8s", "Kh9h7h4hJc", PokerGames.Omaha));
            // Four aces in hand make only a pair of aces with two board cards.
            Assert.Equal(PokerHands.Pair, Kind("AhAcAdAs", "Kh9d7h4c2s", PokerGames.Omaha));
            // A board straight needs two hand cards to play.
            Assert.Equal(PokerHands.Straight, Kind("9c8dKsKc2h", "7h6c5d4sQh", PokerGames.OmahaFive));
            Assert.Equal(PokerHands.Straight, Kind("AcAd", "9h8c7d6s5h"));
            Assert.Equal(PokerHands.Pair, Kind("AcAdKsKh", "9h8c7d6s5h", PokerGames.Omaha));
        }

        [Fact]
        public void ShortDeckRanksFlushOverFullHouseAndItsOwnWheel()
        {
            Assert.Equal(PokerHands.Flush, Kind("KcJc", "AcTc8c8d6h", PokerGames.ShortDeck));
            Assert.True(Rank("KcJc", "Ac9c8c8dAh", PokerGames.ShortDeck) > Rank("AsKd", "Ac9c8c8dAh", PokerGames.ShortDeck));
            Assert.True(Rank("KcJc", "Ac9c8c8dAh") < Rank("AsKd", "Ac9c8c8dAh"));
            Assert.Equal(PokerHands.Straight, Kind("Ah6d", "7c8s9hKcQd", PokerGames.ShortDeck));
        }

        [Fact]
        public void ShortDeckTripsBeatAStraightUnlessStraightBeatsTrips()
        {
            const string board = "9c8d7hKcKs";
            Assert.True(Rank("KdAh", board, PokerGames.ShortDeck) > Rank("TsJd", board, PokerGames.ShortDeck));
            Assert.True(Rank("KdAh", board, PokerGames.ShortDeckSbt) < Rank("TsJd", board, PokerGames.ShortDeckSbt));
        }

        [Fact]
        public void TooFewCardsThrow()
        {
            Assert.Throws<ArgumentException>(() => Rank("AhKd", "2c3d"));
            Assert.Throws<ArgumentException>(() => Rank("AhKdQcJs", "2c3d", PokerGames.Omaha));
        }
    }
}
