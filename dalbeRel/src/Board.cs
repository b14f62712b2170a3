using System;
using System.Collections.Generic;
using System.Linq;

namespace dalbeRel
{
    /// <summary>
    /// The community cards of a hand: three on the flop, four on the turn, five on the river. The
    /// street is the number of cards (see Streets).
    /// </summary>
    public class Board
    {
        public List<Card> Cards { get; private set; }
        public String Abbreviation { get; private set; }
        public Streets Street { get { return (Streets)Cards.Count; } }

        private Board(List<Card> cards)
        {
            if (cards.Count < (int)Streets.Flop || cards.Count > (int)Streets.River)
            {
                throw new ArgumentException(String.Format("A board holds 3 to 5 cards, not {0}", cards.Count), nameof(cards));
            }

            Cards = cards;
            Abbreviation = String.Concat(cards.Select(c => c.Abbreviation));
        }

        /// <summary>
        /// Parses card abbreviations written one after another ("AhKd7c"). No text, as on preflop,
        /// gives no board (null).
        /// </summary>
        /// <exception cref="ArgumentException">thrown for text that is not 3 to 5 cards</exception>
        public static Board Parse(String abbreviation)
        {
            if (String.IsNullOrEmpty(abbreviation))
            {
                return null;
            }

            if (abbreviation.Length % 2 != 0)
            {
                throw new ArgumentException(String.Format("Failed to parse board from '{0}'", abbreviation), nameof(abbreviation));
            }

            var cards = new List<Card>();
            for (int i = 0; i < abbreviation.Length; i += 2)
            {
                Card card;
                if (!Card.TryParse(abbreviation[i], abbreviation[i + 1], out card))
                {
                    throw new ArgumentException(String.Format("Failed to parse board from '{0}'", abbreviation), nameof(abbreviation));
                }
                cards.Add(card);
            }

            return new Board(cards);
        }

        /// <summary>
        /// The board as it stood on the given street: the first 3, 4 or 5 cards. Before the flop
        /// there is no board (null).
        /// </summary>
        /// <exception cref="ArgumentException">thrown when the street is not dealt on this board yet</exception>
        public Board GetBoardOnStreet(Streets street)
        {
            if (street < Streets.Flop)
            {
                return null;
            }

            if (street > Street)
            {
                throw new ArgumentException(String.Format("Board '{0}' is not dealt to {1}", Abbreviation, street), nameof(street));
            }

            return street == Street ? this : new Board(Cards.Take((int)street).ToList());
        }

        /// <summary>
        /// The cards dealt on the given street: the three flop cards, or the single turn or river card.
        /// Nothing is dealt before the flop.
        /// </summary>
        public List<Card> GetCardsDealOnStreet(Streets street)
        {
            if (street < Streets.Flop)
            {
                return new List<Card>();
            }

            if (street > Street)
            {
                throw new ArgumentException(String.Format("Board '{0}' is not dealt to {1}", Abbreviation, street), nameof(street));
            }

            return street == Streets.Flop
                ? Cards.Take((int)Streets.Flop).ToList()
                : new List<Card> { Cards[(int)street - 1] };
        }

        /// <summary>
        /// The card dealt on the turn or the river; null on the other streets.
        /// </summary>
        public Card GetTurnRiverCard(Streets street)
        {
            return street == Streets.Turn || street == Streets.River
                ? GetCardsDealOnStreet(street)[0]
                : null;
        }

        public override String ToString()
        {
            return Abbreviation;
        }
    }
}
