using System;
using System.Linq;


namespace dalbeRel
{
    public class Card : IEquatable<Card>, IComparable<Card>
    {
        public CardRanks Rank { get; private set; }
        public Suits Suit { get; private set; }
        public UInt64 Mask { get; private set; }
        /// <summary>
        /// One bit per rank, shifted by the rank's numeric value; a rank whose value is 12 gives 1
        /// &lt;&lt; 12 = 4096.
        /// </summary>
        public uint RankMask { get { return (uint)1 << (int)Rank; } }
        public String Abbreviation { get; private set; }
        public String RankAbbreviation { get; private set; }

        // ------------------------
        // Constructors and factory methods

        private Card() { }
        public Card(CardRanks rank, Suits suit)
        {
            this.Rank = rank;
            this.Suit = suit;
            this.RankAbbreviation = rank.ToAbbreviation();
            this.Abbreviation = RankAbbreviation + suit.ToAbbreviation();
        }

        /// <summary>
        /// Keeps the characters exactly as given, so ToString echoes the parsed text rather than
        /// the rank and suit's own abbreviations.
        /// </summary>
        public Card(CardRanks rank, Suits suit, char rankChar, char suitChar)
        {
            this.Rank = rank;
            this.Suit = suit;
            this.RankAbbreviation = rankChar.ToString();
            this.Abbreviation = RankAbbreviation + suitChar.ToString();
        }

        /// <summary>
        /// Parse a cards abbreviation (2 characters) to a Card object
        /// </summary>
        /// <param name="abbreviation"></param>
        /// <returns>the parsed Card</returns>
        public static Card Parse(String abbreviation)
        {
            if (abbreviation == null)
            {
                throw new ArgumentNullException(nameof(abbreviation));
            }

            return new Card()
            {
                Abbreviation = abbreviation,
                Suit = SuitsExtensions.ParseSuit(abbreviation[1]),
                RankAbbreviation = abbreviation[0].ToString(),
                Rank = CardRanksExtensions.ParseCardRank(abbreviation[0])
            };
        }

        /// <summary>
        /// Try to parse a cards abbreviation (2 characters) to a Card object
        /// </summary>
        /// <param name="abbreviation"></param>
        /// <param name="card">the parsed Card, or null if parsing failed</param>
        /// <returns>true on success, false on failure, look at [card] for result or [null] if failed</returns>
        public static bool TryParse(String abbreviation, out Card card)
        {
            // Null or any length other than 2 returns false instead of throwing.
            if (abbreviation?.Length == 2)
            {
                return Card.TryParse(abbreviation[0], abbreviation[1], out card);
            }
            card = null;
            return false;
        }

        /// <summary>
        /// Parse a card from its rank and suit characters
        /// </summary>
        /// <param name="rankChar"></param>
        /// <param name="suitChar"></param>
        /// <returns></returns>
        /// <exception cref="InvalidOperationException">thrown when parsing fails</exception>
        public static Card Parse(char rankChar, char suitChar)
        {
            Card res;
            if (!TryParse(rankChar, suitChar, out res))
            {
                throw new InvalidOperationException(String.Format("Failed to parse card from '{0}' '{1}'", rankChar, suitChar));
            }

            return res;
        }

        /// <summary>
        /// Try to parse a card from its rank and suit characters
        /// </summary>
        public static bool TryParse(char rankChar, char suitChar, out Card card)
        {
            Suits suit;
            CardRanks rank;
            // Both the suit and the rank character must be valid.
            if (SuitsExtensions.TryParseSuits(suitChar, out suit)
                && CardRanksExtensions.TryParseCardRank(rankChar, out rank))
            {
                card = new Card(rank, suit, rankChar, suitChar);
                return true;
            }
            card = null;
            return false;
        }
        
        /// <summary>
        /// Parse a card from its index (0-51). Not guaranteed to generate equality with parsing abbreviation except for the same card
        /// </summary>
        /// <param name="index">integer index from 0 to 51</param>
        /// <returns></returns>
        public static Card FromCardIndex(int index)
        {
            // Ranks run fastest and suits change every 13 cards, so index 27 gives rank value 27 %
            // 13 = 1 and suit value 27 / 13 = 2.
            return new Card((CardRanks)(index % 13), (Suits)(index / 13));
        }

        public override String ToString()
        {
            return Abbreviation;
        }

        // ------------------------
        // Comparable and Equals impls.

        public int CompareTo(Card other)
        {
            // With no == overload, this is a reference check, so the same instance compares equal
            // before the null test runs.
            if (this == other)
            {
                return 0;
            }
            // A null card sorts before every card.
            if(other == null)
            {
                return 1;
            }

            // Orders by rank first; suit only breaks ties.
            var rankComp = Rank.CompareTo(other.Rank);
            if (rankComp != 0)
            {
                return rankComp;
            }

            return Suit.CompareTo(other.Suit);
        }

        public Boolean Equals(Card other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Rank == other.Rank && Suit == other.Suit;
        }

        public override Boolean Equals(Object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires the exact same type, so an instance of a derived type never equals a plain
            // Card.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((Card)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Uses only rank and suit, matching Equals, so cards built through different
                // constructors or characters still hash alike.
                return ((int)Rank * 397) ^ (int)Suit;
            }
        }
    }
}
