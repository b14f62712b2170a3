using System.Collections.Generic;
using System.Linq;
using dalbeRel;
using dalbeRel.Evaluation;
using Xunit;

namespace dalbeRel.Tests
{
    public class EquityTests
    {
        private static List<Card> Cards(string text)
        {
            return Enumerable.Range(0, text.Length / 2).Select(i => Card.Parse(text.Substring(i * 2, 2))).ToList();
        }

        private static CalcEquityResult Equity(PokerGames game, string board, params string[] pockets)
        {
            return CalcEquityHelper.CalcEquity(new CalcEquityPars
            {
                PokerGame = game,
                BoardCards = Cards(board),
                Trials = 20000,
                PlayerPars = pockets.Select((h, i) => new CalcEquityPlayerPars { Nickname = "p" + i, Pockets = Cards(h) }).ToList()
            });
        }

        [Fact]
        public void AcesAgainstKingsPreflopWinAboutFourTimesInFive()
        {
            var result = Equity(PokerGames.Holdem, "", "AhAd", "KcKs");

            Assert.Equal(2, result.ResultsCount);
            Assert.InRange(result.PlayersResults[0].EquityInPercents, 79.5, 84.5);
            Assert.Equal(100, result.PlayersResults[0].EquityInPercents + result.PlayersResults[1].EquityInPercents, 6);
        }

        [Fact]
        public void APlayerDrawingDeadHasNoEquity()
        {
            // Quads against a pair on the turn: no river card saves the pair.
            var result = Equity(PokerGames.Holdem, "AcAs7d2h", "AhAd", "KcKs");

            Assert.Equal(100, result.PlayersResults[0].EquityInPercents, 6);
            Assert.Equal(0, result.PlayersResults[1].EquityInPercents, 6);
        }

        [Fact]
        public void ASplitPotSharesTheEquity()
        {
            var result = Equity(PokerGames.Holdem, "AhKhQhJhTh", "2c3d", "4s5c", "AcKd");

            Assert.All(result.PlayersResults, h => Assert.Equal(100.0 / 3, h.EquityInPercents, 6));
        }

        [Fact]
        public void OmahaEquityFollowsTheTwoCardRule()
        {
            // On the river, four spades on board: only the player holding two spades has a flush.
            var result = Equity(PokerGames.Omaha, "As9s7s2sKd", "Ks3c4d5h", "QsJs8c8d");

            Assert.Equal(0, result.PlayersResults[0].EquityInPercents, 6);
            Assert.Equal(100, result.PlayersResults[1].EquityInPercents, 6);
        }
    }
}
