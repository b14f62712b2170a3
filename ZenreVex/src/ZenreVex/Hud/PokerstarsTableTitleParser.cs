/*
 * Turns a PokerStars window title into a ParsedTitle through substring tests for name, cap,
 * tournament, speed, limit and game. Tournament titles then get a buy-in in cents from
 * ParseTournamentValue, and cash titles get a big blind in cents from ParseBlindCents.
 */
using App.Choices;
using App.Hud.Display;
using Common;

namespace ZenreVex.Hud
{
    public class PokerStarsTableTitleParser : IResolver
    {
        public ParsedTitle Resolve(string title)
        {
            ParsedTitle parsed = new ParsedTitle();
            parsed.Title = title;
            // The name ends one character before the first hyphen, so "Alpha II - $1/$2" gives
            // "Alpha II". Without a hyphen, IndexOf returns -1 and Substring throws.
            parsed.TableName = title.Substring(0, title.IndexOf("-", System.StringComparison.Ordinal) - 1);
            parsed.IsCap = title.Contains("CAP");
            parsed.IsTournament = title.Contains("Tournament");
            parsed.IsFast = title.Contains(" Zoom ") || title.Contains(" Zoom]");
            // Fixed limit needs "Limit" or "FL" and none of "No Limit", "Pot Limit", "NL" or "PL",
            // so "No Limit Hold'em" is not fixed limit.
            parsed.IsFixedLimit = (title.Contains("Limit") || title.Contains("FL")) && (!title.Contains("No Limit") && !title.Contains("Pot Limit") && !title.Contains("NL") && !title.Contains("PL"));
            parsed.IsOmaha = title.Contains("Omaha");
            parsed.IsHoldem = !title.Contains("Omaha");
            parsed.IsPotLimit = title.Contains("Pot Limit");
            parsed.IsSixPlus = title.Contains("6+ Hold'em");
            if (parsed.IsTournament)
            {
                parsed.BuyIn = ParseTournamentValue(title);
            }
            else
            {
                parsed.BigBlindCents = ParseBlindCents(title, parsed.IsFixedLimit);
            }
            return parsed;
        }

        /// <summary>
        /// Get tournament buyin
        /// </summary>
        /// <param name="line">Name of tournament</param>
        /// <returns>Buyin in cents</returns>
        public int? ParseTournamentValue(string line)
        {
            if (line.Contains("FPP") || line.Contains(" Points ") || line.Contains("Free "))
            {
                return 0;
            }
            string lower = line.ToLower();
            if (line.Contains("The Big $22"))
            {
                return 2200;
            }
            bool sat = line.Contains(" Sat:");
            if (!sat)
            {
                // Outside satellites, these named series give 0; "The Big $22" has already
                // returned 2200 above.
                if (lower.Contains("sunday million") || lower.Contains("sunday storm") || lower.Contains("the big"))
                {
                    return 0;
                }
            }
            if (line.Contains(sat ? "Sat:" : "$"))
            {
                double num2 = line.ParseDouble(sat ? "Sat" : "$");
                // A parsed 2.15 becomes 215 cents, and anything over 5000 gives 0.
                if (num2 > 5000.0)
                {
                    return 0;
                }
                return (int)(num2 * 100.0);
            }
            return null;
        }

        public int ParseBlindCents(string title, bool isFixedLimit)
        {
            int num = (int)(title.ParseDouble("/") * 100);
            if (isFixedLimit)
            {
                // Fixed limit halves the value: 1.00 parses to 100, then becomes 50 cents.
                num /= 2;
            }
            return num;
        }
    }
}
