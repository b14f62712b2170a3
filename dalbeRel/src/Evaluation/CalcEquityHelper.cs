using System;
using System.Collections.Generic;
using System.Linq;

namespace dalbeRel.Evaluation
{
    /// <summary>
    /// Monte Carlo equity: deals the rest of the board at random from the cards nobody holds and
    /// that are not out (DeadCards), Trials times, and counts each player's share of the pot by
    /// the game's hand ranking. With a full board there is nothing to deal, so one showdown gives
    /// the exact result.
    /// </summary>
    public static class CalcEquityHelper
    {
        private const int BoardSize = 5;

        public static CalcEquityResult CalcEquity(CalcEquityPars pars)
        {
            var board = pars.BoardCards ?? new List<Card>();
            var pockets = pars.PlayerPars.Select(h => HandEvaluationHelper.ToCodes(h.Pockets)).ToList();

            // Short deck plays without deuces to fives.
            var lowestRank = HandEvaluationHelper.IsShortDeck(pars.PokerGame) ? (int)CardRanks.Six : (int)CardRanks.Two;
            var known = new HashSet<int>(pockets.SelectMany(h => h).Concat(HandEvaluationHelper.ToCodes(board))
                .Concat(HandEvaluationHelper.ToCodes(pars.DeadCards ?? new List<Card>())));
            var deck = Enumerable.Range(lowestRank << 2, (13 - lowestRank) * 4).Where(h => !known.Contains(h)).ToArray();

            var fullBoard = new int[BoardSize];
            HandEvaluationHelper.ToCodes(board).CopyTo(fullBoard, 0);
            var toDeal = BoardSize - board.Count;
            var trials = toDeal == 0 ? 1 : pars.Trials;

            var random = new Random();
            var shares = new double[pockets.Count];
            var ranks = new int[pockets.Count];
            for (int trial = 0; trial < trials; trial++)
            {
                // Draws the missing board cards without repeats by moving them to the deck's end.
                for (int i = 0; i < toDeal; i++)
                {
                    var pick = random.Next(deck.Length - i);
                    var card = deck[pick];
                    deck[pick] = deck[deck.Length - 1 - i];
                    deck[deck.Length - 1 - i] = card;
                    fullBoard[board.Count + i] = card;
                }

                var best = int.MinValue;
                for (int p = 0; p < pockets.Count; p++)
                {
                    ranks[p] = HandEvaluationHelper.Evaluate(pockets[p], fullBoard, BoardSize, pars.PokerGame);
                    best = Math.Max(best, ranks[p]);
                }

                var winners = ranks.Count(h => h == best);
                for (int p = 0; p < pockets.Count; p++)
                {
                    if (ranks[p] == best)
                    {
                        shares[p] += 1.0 / winners;
                    }
                }
            }

            return new CalcEquityResult
            {
                PlayersResults = shares.Select(h => new CalcEquityPlayerResult { EquityInPercents = h * 100 / trials }).ToList()
            };
        }
    }
}
