using System;
using System.Collections.Generic;
using System.Linq;
using dalbeRel;

namespace ZenreVex.Poker
{
    /// <summary>
    /// The 13x13 hold'em preflop grid, cell = row * 13 + column with aces first: pairs on the
    /// diagonal, suited hands above it, offsuit hands below it (see PocketCardsHoldem.GetPreflopCellNmb).
    /// </summary>
    public static class PreflopRangeHelper
    {
        /// <summary>
        /// A range written as "AA,AKs,AQo,…" as one flag per cell.
        /// </summary>
        public static bool[] ParsePreflopRange(string range)
        {
            var result = new bool[Constants.CellsInHoldemPreflopRange];
            foreach (var hand in range.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(h => h.Trim()))
            {
                var high = GridIndex(hand[0]);
                var low = GridIndex(hand[1]);
                var isSuited = hand.Length > 2 && char.ToLowerInvariant(hand[2]) == 's';
                result[high == low || isSuited ? high * 13 + low : low * 13 + high] = true;
            }
            return result;
        }

        public static IEnumerable<int> EnumeratePairCellNumbers() => Enumerable.Range(0, 13).Select(i => i * 13 + i);

        /// <summary>
        /// Every two-card combination of the cell, e.g. "AhKh" for a suited cell.
        /// </summary>
        public static IEnumerable<string> GetPossibleStartingHands(byte cellNmb)
        {
            int row = cellNmb / 13, column = cellNmb % 13;
            var rank1 = (CardRanks)((int)CardRanks.Ace - Math.Min(row, column));
            var rank2 = (CardRanks)((int)CardRanks.Ace - Math.Max(row, column));
            var suits = Enum.GetValues(typeof(Suits)).Cast<Suits>().ToList();
            foreach (var suit1 in suits)
                foreach (var suit2 in suits)
                {
                    if (row == column ? suit2 <= suit1 : (column > row) != (suit1 == suit2))
                        continue;
                    yield return new Card(rank1, suit1).Abbreviation + new Card(rank2, suit2).Abbreviation;
                }
        }

        public static bool AreRangesEqual(bool[] range1, bool[] range2) => range1.SequenceEqual(range2);

        private static int GridIndex(char rank) => (int)CardRanks.Ace - (int)CardRanksExtensions.ParseCardRank(rank);
    }
}
