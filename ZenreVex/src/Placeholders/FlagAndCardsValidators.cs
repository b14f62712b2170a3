/*
 * FlagValidator accepts every bool, as the base does. CardsValidator flags a string as
 * inconsistent when it is blank, longer than 10 characters, of odd length, or rejected by
 * TryParseCards.
 */
using System.Collections.Generic;
using dalbeRel;
using ByteReading;

namespace Placeholders
{
    public class FlagValidator : ValidatedValue<bool>
    {
        public FlagValidator(bool value) : base(value)
        {
        }

        protected override bool Validate(bool value)
        {
            return true;
        }
    }

    public class CardsValidator : ValidatedValue<string>
    {
        public CardsValidator(string value) : base(value)
        {
        }

        public string AsString() => Current();

        protected override bool Validate(string value)
        {
            List<Card> cards;
            // The checks short-circuit, so TryParseCards only sees non-blank, even-length strings
            // of at most 10 characters.
            return !string.IsNullOrWhiteSpace(value) && value.Length <= 10 && value.Length % 2 == 0 && value.TryParseCards(out cards);
        }
    }
}
