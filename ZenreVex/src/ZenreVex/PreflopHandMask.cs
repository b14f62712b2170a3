/*
 * Maps a Hold'em card list to its preflop cell number through PocketCardsHoldem.
 */
using System.Collections.Generic;

using dalbeRel;
using ZenreVex.Poker;

namespace ZenreVex
{
    public static class PreflopHandMask
    {
        public static int GetHandMaskHoldem(List<Card> cards)
        {
            // Null or empty input returns -1 instead of reaching FromCards.
            if (cards == null || cards.Count == 0)
                return -1;

            return PocketCardsHoldem.FromCards(cards).GetPreflopCellNmb();
        }
    }
}
