using System;
using System.Collections.Generic;
using System.Linq;
using dalbeRel;

namespace ZenreVex
{
    /// <summary>
    /// Two hold'em pocket cards, the higher first.
    /// </summary>
    public class PocketCardsHoldem : IPocketCards
    {
        public List<Card> Cards { get; }

        public string AbbreviationAhJs { get; }

        private PocketCardsHoldem(List<Card> cards)
        {
            Cards = cards;
            AbbreviationAhJs = cards[0].Abbreviation + cards[1].Abbreviation;
        }

        public PocketCardsHoldem(Card card1, Card card2) : this(new List<Card> { card1, card2 }.OrderByDescending(c => c).ToList())
        {
        }

        public static PocketCardsHoldem FromCards(Card card1, Card card2)
        {
            return FromCards(new List<Card> { card1, card2 });
        }

        public static PocketCardsHoldem FromCards(List<Card> cards)
        {
            if (cards.Count != 2)
                throw new InvalidOperationException("Invalid pocket cards count for holdem");

            return new PocketCardsHoldem(cards.OrderByDescending(c => c).ToList());
        }

        /// <summary>
        /// The cell of the 13x13 preflop grid (row * 13 + column, aces first): pairs on the
        /// diagonal, suited hands above it (row of the higher card), offsuit hands below it.
        /// </summary>
        public int GetPreflopCellNmb()
        {
            var high = (int)CardRanks.Ace - (int)Cards[0].Rank;
            var low = (int)CardRanks.Ace - (int)Cards[1].Rank;
            return Cards[0].Suit == Cards[1].Suit ? high * 13 + low : low * 13 + high;
        }

        public override string ToString() => AbbreviationAhJs;
    }
}
