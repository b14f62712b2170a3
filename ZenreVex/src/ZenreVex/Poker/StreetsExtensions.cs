/*
 * Converts Streets to and from the case-sensitive codes "PF", "F", "T" and "R", to full names, and
 * to HandStage. Unknown input is handled differently by each method. ToStreet throws
 * ArgumentException quoting the string, ToShortAbbr throws NotImplementedException, and ToLongAbbr
 * returns null.
 */
using System;
using dalbeRel;

namespace ZenreVex.Poker
{
    public static class StreetsExtensions
    {
        public static Streets ToStreet(this string streetStr)
        {
            switch (streetStr)
            {
                case "PF":
                    return Streets.Preflop;
                case "F":
                    return Streets.Flop;
                case "T":
                    return Streets.Turn;
                case "R":
                    return Streets.River;
                default:
                    throw new ArgumentException(string.Format("Can't convert \"{0}\" to Street", streetStr));
            }
        }

        public static string ToShortAbbr(this Streets street)
        {
            switch (street)
            {
                case Streets.Preflop:
                    return "PF";
                case Streets.Flop:
                    return "F";
                case Streets.Turn:
                    return "T";
                case Streets.River:
                    return "R";
                default:
                    throw new NotImplementedException();
            }
        }

        public static string ToLongAbbr(this Streets street)
        {
            switch (street)
            {
                case Streets.Preflop:
                    return "Preflop";
                case Streets.Flop:
                    return "Flop";
                case Streets.Turn:
                    return "Turn";
                case Streets.River:
                    return "River";
                default:
                    return null;
            }
        }

        public static HandStage ToHandStage(this Streets street)
        {
            // Every street other than Preflop maps to Postflop.
            return street == Streets.Preflop ? HandStage.Preflop : HandStage.Postflop;
        }
    }
}
