/*
 * Holds one parsed poker action (who acted, an optional amount, all-in and capped flags, the
 * action type and the street) and renders it as a one-line summary.
 */
using ZenreVex.Poker;
using dalbeRel;

namespace ZenreVex.ParseAndProcess
{
    public class ActionParsedData
    {
        public string Nickname { get; set; }

        public double? Amount { get; set; }

        public bool? IsAllin { get; set; }

        public bool? IsCapped { get; set; }

        public Poker.ActionTypes? Type { get; set; }

        public Streets Street { get; set; }

        public override string ToString()
        {
            // A null Type prints "null"; a null or false IsAllin adds nothing, so the string then
            // has two spaces between the type and the street.
            return Nickname + " " + (Type.HasValue ? Type.Value.ToShortAbr() : "null") + " " + (IsAllin == true ? "AI" : null) + " " + Street.ToLongAbbr();
        }
    }
}
