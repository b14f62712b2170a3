using System.Collections.Generic;
using System.Linq;
using dalbeRel;

namespace h2ncoreNet
{
    /// <summary>
    /// Works out the relevant hand values of pocket cards and the kinds of the board, street by
    /// street, over dalbeRel's hand evaluation.
    /// </summary>
    public static class RelevantHandHelper
    {
        /// <summary>
        /// Streets beyond the board cards given get no flags; unknown pocket cards give board kinds
        /// only.
        /// </summary>
        public static RelevantHandStrength EvaluateRelevantHandStrength(IList<Card> pocketCards, IList<Card> boardCards, PokerGames pokerGame)
        {
            var result = new RelevantHandStrength();
            var board = boardCards.ToList();
            if (board.Count >= 3)
            {
                result.FlopBoard = GetFlopType(board.Take(3).ToList());
                if (pocketCards?.Count > 0) result.FlopHandValue = GetHandValue(pocketCards.ToList(), board.Take(3).ToList(), pokerGame);
            }
            if (board.Count >= 4)
            {
                result.TurnBoard = GetTurnType(board.Take(4).ToList());
                if (pocketCards?.Count > 0) result.TurnHandValue = GetHandValue(pocketCards.ToList(), board.Take(4).ToList(), pokerGame);
            }
            if (board.Count >= 5)
            {
                result.RiverBoard = GetRiverType(board.Take(5).ToList());
                if (pocketCards?.Count > 0) result.RiverHandValue = GetHandValue(pocketCards.ToList(), board.Take(5).ToList(), pokerGame);
            }
            return result;
        }

        public static RelevantHandValue GetHandValue(List<Card> pocket, List<Card> board, PokerGames pokerGame)
        {
            RelevantHandValue value = 0;
            var kind = HandEvaluationHelper.EvaluatePokerHand(pocket, board, pokerGame);
            var boardRanks = board.Select(c => (int)c.Rank).Distinct().OrderByDescending(r => r).ToList();
            var pocketRanks = pocket.Select(c => (int)c.Rank).OrderByDescending(r => r).ToList();

            switch (kind)
            {
                case PokerHands.StraightFlush: value |= RelevantHandValue.Straight | RelevantHandValue.Flush; break;
                case PokerHands.FourOfAKind:
                case PokerHands.FullHouse: value |= RelevantHandValue.FullHouseOrQuads; break;
                case PokerHands.Flush: value |= RelevantHandValue.Flush; break;
                case PokerHands.Straight: value |= RelevantHandValue.Straight; break;
                case PokerHands.ThreeOfAKind:
                    // A set is a pocket pair matching a board card; otherwise one pocket card makes trips.
                    value |= pocketRanks.GroupBy(r => r).Any(g => g.Count() >= 2 && boardRanks.Contains(g.Key))
                        ? RelevantHandValue.Set : RelevantHandValue.Trips;
                    break;
                case PokerHands.TwoPairs: value |= RelevantHandValue.TwoPairs; break;
                case PokerHands.Pair: value |= GetPairValue(pocketRanks, boardRanks); break;
                default: value |= GetHighCardValue(pocketRanks); break;
            }

            // Draws exist only while cards are to come and the hand is not already a straight or better.
            if (board.Count < 5 && kind < PokerHands.Straight)
                value |= GetDraws(pocket, board);

            return value;
        }

        /// <summary>
        /// A pair made only by the board is worth no more than high card.
        /// </summary>
        private static RelevantHandValue GetPairValue(List<int> pocketRanks, List<int> boardRanks)
        {
            var pocketPair = pocketRanks.GroupBy(r => r).FirstOrDefault(g => g.Count() >= 2)?.Key;
            if (pocketPair != null && !boardRanks.Contains(pocketPair.Value))
            {
                if (pocketPair > boardRanks[0]) return RelevantHandValue.OverPair;
                return boardRanks.Count > 1 && pocketPair > boardRanks[1] ? RelevantHandValue.PocketMiddlePair : RelevantHandValue.PocketLowPair;
            }

            var paired = pocketRanks.Where(boardRanks.Contains).DefaultIfEmpty(-1).Max();
            if (paired < 0) return GetHighCardValue(pocketRanks);

            var kicker = pocketRanks.Where(r => r != paired).DefaultIfEmpty(-1).Max();
            // Kicker place: how many ranks above the kicker are still free (not on board, not the pair).
            var better = Enumerable.Range(kicker + 1, System.Math.Max(0, (int)CardRanks.Ace - kicker))
                .Count(r => r != paired && !boardRanks.Contains(r));

            if (paired == boardRanks[0])
            {
                if (better == 0) return RelevantHandValue.TopPairTopKicker;
                return better == 1 ? RelevantHandValue.TopPairSecondKicker : RelevantHandValue.TopPairThirdOrLessKicker;
            }
            if (boardRanks.Count > 1 && paired == boardRanks[1])
                return better == 0 ? RelevantHandValue.MiddlePair | RelevantHandValue.MiddlePairTopKicker : RelevantHandValue.MiddlePair;
            return RelevantHandValue.LowPair;
        }

        private static RelevantHandValue GetHighCardValue(List<int> pocketRanks)
        {
            switch ((CardRanks)pocketRanks.Max())
            {
                case CardRanks.Ace: return RelevantHandValue.Air | RelevantHandValue.AceHigh;
                case CardRanks.King: return RelevantHandValue.Air | RelevantHandValue.KingHigh;
                case CardRanks.Queen: return RelevantHandValue.Air | RelevantHandValue.QueenHigh;
                default: return RelevantHandValue.Air | RelevantHandValue.JackHighOrLower;
            }
        }

        private static RelevantHandValue GetDraws(List<Card> pocket, List<Card> board)
        {
            RelevantHandValue value = 0;
            var all = pocket.Concat(board).ToList();
            foreach (var suit in all.Select(c => c.Suit).Distinct())
            {
                if (!pocket.Any(c => c.Suit == suit)) continue;
                var count = all.Count(c => c.Suit == suit);
                if (count == 4) value |= RelevantHandValue.FlushDraw;
                else if (count == 3 && board.Count == 3) value |= RelevantHandValue.BackdoorFlushDraw;
            }

            // Ranks that would complete a straight with the pocket cards but not with the board alone.
            var outs = StraightOuts(all).Except(StraightOuts(board)).Count();
            if (outs >= 2) value |= RelevantHandValue.StraightDraw;
            else if (outs == 1) value |= RelevantHandValue.Gutshot;
            return value;
        }

        /// <summary>
        /// The ranks (0..12) one card of which would give the cards a straight they don't hold yet.
        /// </summary>
        private static IEnumerable<int> StraightOuts(List<Card> cards)
        {
            var ranks = new HashSet<int>(cards.Select(c => (int)c.Rank));
            // Straights from wheel (A-5, the ace as -1) to broadway (T-A).
            for (var low = -1; low <= 8; low++)
            {
                var missing = Enumerable.Range(low, 5).Where(r => !ranks.Contains(r < 0 ? (int)CardRanks.Ace : r)).ToList();
                if (missing.Count == 1) yield return missing[0] < 0 ? (int)CardRanks.Ace : missing[0];
            }
        }

        private static bool HasStraight(IEnumerable<Card> cards)
        {
            var ranks = new HashSet<int>(cards.Select(c => (int)c.Rank));
            for (var low = -1; low <= 8; low++)
                if (Enumerable.Range(low, 5).All(r => ranks.Contains(r < 0 ? (int)CardRanks.Ace : r))) return true;
            return false;
        }

        private static int MaxSuitCount(IEnumerable<Card> cards) => cards.GroupBy(c => c.Suit).Max(g => g.Count());

        public static RelevantFlopType GetFlopType(List<Card> flop)
        {
            RelevantFlopType type = 0;
            var suits = MaxSuitCount(flop);
            type |= suits == 3 ? RelevantFlopType.AllThreeCardsOfOneSuit
                : suits == 2 ? RelevantFlopType.ExactlyTwoCardsOfOneSuit : RelevantFlopType.AllThreeCardsOfDifferrentSuit;

            var groups = flop.GroupBy(c => (int)c.Rank).ToList();
            if (groups.Count == 1) type |= RelevantFlopType.ThreeOnBoard;
            else if (groups.Count == 2)
            {
                var pair = groups.First(g => g.Count() == 2).Key;
                var third = groups.First(g => g.Count() == 1).Key;
                type |= pair > third ? RelevantFlopType.BoardPairedAboveThirdCard : RelevantFlopType.BoardPairedBelowThirdCard;
            }

            var ranks = groups.Select(g => g.Key).OrderBy(r => r).ToList();
            if (ranks.Count == 3 && ranks[2] - ranks[0] == 2) type |= RelevantFlopType.AllThreeCardsInARow;
            if (ranks.Zip(ranks.Skip(1), (a, b) => b - a).Any(d => d == 1)) type |= RelevantFlopType.AnyTwoCardsAreConnected;
            return type;
        }

        public static RelevantTurnType GetTurnType(List<Card> board)
        {
            RelevantTurnType type = 0;
            var turn = board[3];
            var suits = MaxSuitCount(board);
            if (suits == 4) type |= RelevantTurnType.AllFourCardsOfOneSuit;
            if (board.Select(c => c.Suit).Distinct().Count() == 4) type |= RelevantTurnType.FourDifferentSuitOnBoard;
            if (board.Count(c => c.Suit == turn.Suit) == 3) type |= RelevantTurnType.TurnIsTheThirdCardOfSuit;
            if (board.Take(3).All(c => c.Rank < turn.Rank)) type |= RelevantTurnType.TurnIsAnOverCard;
            var ranks = board.Select(c => (int)c.Rank).Distinct().OrderBy(r => r).ToList();
            if (ranks.Count == 4 && ranks[3] - ranks[0] == 3) type |= RelevantTurnType.AllFourCardsInRow;
            return type;
        }

        public static RelevantRiverType GetRiverType(List<Card> board)
        {
            RelevantRiverType type = 0;
            var river = board[4];
            var suits = MaxSuitCount(board);
            if (suits == 5) type |= RelevantRiverType.FiveFlushCardOnBoard;
            else if (suits == 4) type |= RelevantRiverType.FourFlushCardsOnBoard;
            if (board.Count(c => c.Suit == river.Suit) == 3) type |= RelevantRiverType.ThirdCardToFlush;
            if (board.Take(4).All(c => c.Rank < river.Rank)) type |= RelevantRiverType.RiverIsOvercard;
            if (HasStraight(board)) type |= RelevantRiverType.StraightOnBoard;
            return type;
        }
    }
}
