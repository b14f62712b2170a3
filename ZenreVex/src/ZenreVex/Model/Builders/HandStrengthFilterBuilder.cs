/*
 * Holds a HandStrengthFilter field and a HandStrengthCard field, both null until set from outside.
 */
namespace ZenreVex.Model.Builders
{
    public class HandStrengthFilterBuilder
    {
        public HandStrengthFilter _hs;
        public HandStrengthCard _card;
    }
}
