/*
 * Parses tournament titles by substring: "SNG", "Sit & Go" or a "Tour" prefix marks a tournament,
 * "PLO" marks Omaha, and "FLH" marks fixed limit.
 */
using App.Choices;
using App.Hud.Display;
using Common;

namespace ZenreVex.Parsers
{
    public class TournamentTitleParser : IResolver
    {
        public ParsedTitle Resolve(string title)
        {
            ParsedTitle parsed = new ParsedTitle();
            parsed.Title = title;
            parsed.IsFixedLimit = title.Contains("FLH");
            parsed.IsTournament = title.Contains("SNG") || title.StartsWith("Tour") || title.Contains("Sit & Go");
            parsed.IsOmaha = title.Contains("PLO");
            parsed.IsHoldem = !title.Contains("PLO");
            if (parsed.IsTournament)
            {
                // The buy-in is the parsed number, divided by 100 when the title contains a cent
                // sign.
                parsed.BuyIn = title.ParseDouble() / (title.Contains("¢") ? 100 : 1);
            }
            return parsed;
        }
    }
}
