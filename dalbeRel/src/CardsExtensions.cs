using System;
using System.Collections.Generic;
using System.Linq;

namespace dalbeRel
{
    /// <summary>
    /// Cards written as text one after another ("AhKd", "Ah Kd" or "Ah,Kd"), and card lists compared
    /// regardless of order.
    /// </summary>
    public static class CardsExtensions
    {
        /// <summary>
        /// Throws when a card does not parse.
        /// </summary>
        public static List<Card> ParseCards(this string cards)
        {
            var text = cards.Replace(" ", string.Empty).Replace(",", string.Empty);
            var result = new List<Card>();
            for (int i = 0; i + 1 < text.Length; i += 2)
                result.Add(Card.Parse(text.Substring(i, 2)));
            return result;
        }

        /// <summary>
        /// False (cards null) when the text is empty, has an odd length or holds a card that does not parse.
        /// </summary>
        public static bool TryParseCards(this string text, out List<Card> cards)
        {
            cards = null;
            var compact = text?.Replace(" ", string.Empty).Replace(",", string.Empty);
            if (string.IsNullOrEmpty(compact) || compact.Length % 2 != 0)
                return false;
            var result = new List<Card>();
            for (int i = 0; i < compact.Length; i += 2)
            {
                if (!Card.TryParse(compact.Substring(i, 2), out var card))
                    return false;
                result.Add(card);
            }
            cards = result;
            return true;
        }

        /// <summary>
        /// The cards' abbreviations one after another ("AhKd"); empty for no cards.
        /// </summary>
        public static string ToCardsString(this IEnumerable<Card> cards)
        {
            return cards == null ? string.Empty : string.Concat(cards.Select(c => c.Abbreviation));
        }

        /// <summary>
        /// Both lists hold the same cards, in any order.
        /// </summary>
        public static bool ContainsSameCardsAs(this List<Card> cards, List<Card> other)
        {
            return cards.Count == other.Count && cards.All(other.Contains) && other.All(cards.Contains);
        }
    }
}
