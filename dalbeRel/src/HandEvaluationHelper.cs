using System;
using System.Collections.Generic;

namespace dalbeRel
{
    /// <summary>
    /// Ranks poker hands made of a player's pocket cards and the board.
    /// Hold'em and short deck take the best five of all cards (5 to 7); Omaha takes exactly two
    /// pocket cards and three board cards. Short deck plays without deuces to fives, so its lowest
    /// straight is A-6-7-8-9, a flush beats a full house, and trips beat a straight unless the game
    /// is the "straight beats trips" variant.
    /// A rank is a number: the higher, the better the hand; equal numbers split the pot.
    /// </summary>
    public static class HandEvaluationHelper
    {
        // Strength of each PokerHands kind (by its value) in the order of each game's rules.
        private static readonly int[] HoldemOrder = { 0, 1, 2, 3, 4, 5, 6, 7, 8 };
        private static readonly int[] ShortDeckOrder = { 0, 1, 2, 4, 3, 6, 5, 7, 8 };
        private static readonly int[] ShortDeckSbtOrder = { 0, 1, 2, 3, 4, 6, 5, 7, 8 };

        private const int KindShift = 20;

        /// <summary>
        /// The rank of the best hand the player makes; compare ranks of players in the same game.
        /// </summary>
        public static int EvaluateHandRank(List<Card> pocketCards, List<Card> boardCards, PokerGames game)
        {
            return Evaluate(ToCodes(pocketCards), ToCodes(boardCards), boardCards.Count, game);
        }

        /// <summary>
        /// The kind of the best hand the player makes (pair, flush …).
        /// </summary>
        public static PokerHands EvaluatePokerHand(List<Card> pocketCards, List<Card> boardCards, PokerGames game)
        {
            var rank = EvaluateHandRank(pocketCards, boardCards, game);
            return (PokerHands)Array.IndexOf(GetOrder(game), rank >> KindShift);
        }

        /// <summary>
        /// A card as one number: rank * 4 + suit.
        /// </summary>
        internal static int ToCode(Card card)
        {
            return ((int)card.Rank << 2) | (int)card.Suit;
        }

        internal static int[] ToCodes(List<Card> cards)
        {
            var codes = new int[cards.Count];
            for (int i = 0; i < codes.Length; i++)
            {
                codes[i] = ToCode(cards[i]);
            }
            return codes;
        }

        /// <summary>
        /// The rank of pocket cards with the first boardCount board cards, both given as codes.
        /// </summary>
        internal static int Evaluate(int[] pocket, int[] board, int boardCount, PokerGames game)
        {
            var order = GetOrder(game);
            var shortDeck = IsShortDeck(game);

            if (game == PokerGames.Omaha || game == PokerGames.OmahaFive)
            {
                if (pocket.Length < 2 || boardCount < 3)
                {
                    throw new ArgumentException(String.Format("Omaha needs 2 pocket cards and 3 board cards, got {0} and {1}", pocket.Length, boardCount));
                }

                // Exactly two cards from the hand and three from the board.
                var five = new int[5];
                var best = -1;
                for (int i = 0; i < pocket.Length - 1; i++)
                for (int j = i + 1; j < pocket.Length; j++)
                for (int a = 0; a < boardCount - 2; a++)
                for (int b = a + 1; b < boardCount - 1; b++)
                for (int c = b + 1; c < boardCount; c++)
                {
                    five[0] = pocket[i];
                    five[1] = pocket[j];
                    five[2] = board[a];
                    five[3] = board[b];
                    five[4] = board[c];
                    best = Math.Max(best, EvaluateCards(five, 5, order, shortDeck));
                }
                return best;
            }

            var count = pocket.Length + boardCount;
            if (count < 5 || count > 7)
            {
                throw new ArgumentException(String.Format("A hand is made of 5 to 7 cards, got {0}", count));
            }

            var cards = new int[count];
            Array.Copy(pocket, cards, pocket.Length);
            Array.Copy(board, 0, cards, pocket.Length, boardCount);
            return EvaluateCards(cards, count, order, shortDeck);
        }

        internal static bool IsShortDeck(PokerGames game)
        {
            return game == PokerGames.ShortDeck || game == PokerGames.ShortDeckSbt;
        }

        private static int[] GetOrder(PokerGames game)
        {
            switch (game)
            {
                case PokerGames.ShortDeck:
                    return ShortDeckOrder;
                case PokerGames.ShortDeckSbt:
                    return ShortDeckSbtOrder;
                default:
                    return HoldemOrder;
            }
        }

        /// <summary>
        /// The best five-card hand among the given cards: its kind's strength in the top bits, then
        /// up to five deciding ranks (four bits each, the most important first).
        /// </summary>
        private static int EvaluateCards(int[] cards, int count, int[] order, bool shortDeck)
        {
            var rankCounts = new int[13];
            var suitMasks = new int[4];
            var rankMask = 0;
            for (int i = 0; i < count; i++)
            {
                var rank = cards[i] >> 2;
                rankCounts[rank]++;
                suitMasks[cards[i] & 3] |= 1 << rank;
                rankMask |= 1 << rank;
            }

            var best = -1;

            var flushMask = 0;
            foreach (var suitMask in suitMasks)
            {
                if (BitCount(suitMask) >= 5)
                {
                    flushMask = suitMask;
                }
            }

            if (flushMask != 0)
            {
                var straightFlushHigh = StraightHigh(flushMask, shortDeck);
                if (straightFlushHigh >= 0)
                {
                    best = Math.Max(best, Score(PokerHands.StraightFlush, order, straightFlushHigh));
                }
                best = Math.Max(best, Score(PokerHands.Flush, order, TopRanks(flushMask, 5)));
            }

            var straightHigh = StraightHigh(rankMask, shortDeck);
            if (straightHigh >= 0)
            {
                best = Math.Max(best, Score(PokerHands.Straight, order, straightHigh));
            }

            int quads = -1, trips = -1, secondTrips = -1, pair = -1, secondPair = -1;
            for (int rank = 12; rank >= 0; rank--)
            {
                switch (rankCounts[rank])
                {
                    case 4:
                        quads = Math.Max(quads, rank);
                        break;
                    case 3:
                        if (trips < 0) trips = rank; else if (secondTrips < 0) secondTrips = rank;
                        break;
                    case 2:
                        if (pair < 0) pair = rank; else if (secondPair < 0) secondPair = rank;
                        break;
                }
            }

            if (quads >= 0)
            {
                best = Math.Max(best, Score(PokerHands.FourOfAKind, order, quads, TopRanks(rankMask & ~(1 << quads), 1)));
            }
            if (trips >= 0 && Math.Max(secondTrips, pair) >= 0)
            {
                best = Math.Max(best, Score(PokerHands.FullHouse, order, trips, Math.Max(secondTrips, pair)));
            }
            if (trips >= 0)
            {
                best = Math.Max(best, Score(PokerHands.ThreeOfAKind, order, trips, TopRanks(rankMask & ~(1 << trips), 2)));
            }
            if (pair >= 0 && secondPair >= 0)
            {
                best = Math.Max(best, Score(PokerHands.TwoPairs, order, pair, secondPair, TopRanks(rankMask & ~(1 << pair) & ~(1 << secondPair), 1)));
            }
            if (pair >= 0)
            {
                best = Math.Max(best, Score(PokerHands.Pair, order, pair, TopRanks(rankMask & ~(1 << pair), 3)));
            }
            return Math.Max(best, Score(PokerHands.HighCard, order, TopRanks(rankMask, 5)));
        }

        /// <summary>
        /// The top rank of the highest straight in the rank mask, or -1. The ace also plays low:
        /// below the deuce (A-2-3-4-5, five high), or in short deck below the six (A-6-7-8-9, nine high).
        /// </summary>
        private static int StraightHigh(int rankMask, bool shortDeck)
        {
            const int five = 0x1F;
            for (int high = 12; high >= 4; high--)
            {
                if ((rankMask >> (high - 4) & five) == five)
                {
                    return high;
                }
            }

            var ace = 1 << (int)CardRanks.Ace;
            var lowStraight = shortDeck
                ? ace | 0xF << (int)CardRanks.Six
                : ace | 0xF << (int)CardRanks.Two;
            if ((rankMask & lowStraight) == lowStraight)
            {
                return shortDeck ? (int)CardRanks.Nine : (int)CardRanks.Five;
            }
            return -1;
        }

        private static int[] TopRanks(int rankMask, int take)
        {
            var ranks = new List<int>(take);
            for (int rank = 12; rank >= 0 && ranks.Count < take; rank--)
            {
                if ((rankMask & 1 << rank) != 0)
                {
                    ranks.Add(rank);
                }
            }
            return ranks.ToArray();
        }

        private static int Score(PokerHands kind, int[] order, int first, int second, int[] rest)
        {
            var ranks = new int[rest.Length + 2];
            ranks[0] = first;
            ranks[1] = second;
            rest.CopyTo(ranks, 2);
            return Score(kind, order, ranks);
        }

        private static int Score(PokerHands kind, int[] order, int first, int[] rest)
        {
            var ranks = new int[rest.Length + 1];
            ranks[0] = first;
            rest.CopyTo(ranks, 1);
            return Score(kind, order, ranks);
        }

        private static int Score(PokerHands kind, int[] order, params int[] ranks)
        {
            var score = order[(int)kind] << KindShift;
            for (int i = 0; i < ranks.Length; i++)
            {
                score |= (ranks[i] + 1) << (16 - 4 * i);
            }
            return score;
        }

        private static int BitCount(int mask)
        {
            var count = 0;
            for (; mask != 0; mask &= mask - 1)
            {
                count++;
            }
            return count;
        }
    }
}
