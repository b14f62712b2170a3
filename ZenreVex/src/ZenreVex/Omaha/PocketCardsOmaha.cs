/*
 * Holds the pocket cards of an Omaha hand. Each factory method sorts the cards in descending order
 * before the private constructor caches their joined abbreviations, which ToString returns.
 * Comparing with a string parses it and compares the card sets rather than the text.
 */
using Common;
using dalbeRel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Omaha
{
	public class PocketCardsOmaha : IPocketCards, IEquatable<string>
	{
		private string abbreviationAhJs;
		private List<Card> cards;

		public string AbbreviationAhJs { get => abbreviationAhJs; private set => abbreviationAhJs = value; }
		public List<Card> Cards { get => cards; private set => cards = value; }

		private PocketCardsOmaha(List<Card> cards)
		{
			AbbreviationAhJs = cards.NotNull().AggregateToStr((c) => c.Abbreviation);
			Cards = cards;
		}

		public static PocketCardsOmaha FromCards(params Card[] cards)
		{
			// Only this overload checks the count. Fewer than four cards throws, while five or
			// more are accepted.
			if (cards.Length < 4)
			{
				throw new InvalidOperationException("Invalid pocket cards count for omaha");
			}

			return new PocketCardsOmaha(cards.NotNull().OrderByDescending((c) => c).ToList());
		}

		public static PocketCardsOmaha FromCards(List<Card> cards)
		{
			// Unlike the params overload, this one runs no count check and no NotNull filtering.
			return new PocketCardsOmaha(cards.OrderByDescending((c) => c).ToList());
		}

		public static PocketCardsOmaha FromCardsString(string cardsString)
		{
			return new PocketCardsOmaha(cardsString.Trim().RemoveSpaces().ParseCards().OrderByDescending((c) => c).ToList());
		}

		public bool Equals(string cardsString)
		{
			// An unparsable string gives false instead of throwing.
			if (!cardsString.TryParseCards(out List<Card> cards))
			{
				return false;
			}

			return cards.ContainsSameCardsAs(Cards);
		}

		public override string ToString()
		{
			return AbbreviationAhJs;
		}
	}
}
