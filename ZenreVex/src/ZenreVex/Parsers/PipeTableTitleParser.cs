using App.Choices;
using App.Hud.Display;

namespace ZenreVex.Parsers
{
    public class PipeTableTitleParser : IResolver
    {
        /// <summary>
        /// The table name is the trimmed text before the first "|". A title without one makes
        /// Substring throw.
        /// </summary>
        public ParsedTitle Resolve(string title)
        {
            ParsedTitle parsed = new ParsedTitle();
            parsed.Title = title;
            parsed.TableName = title.Substring(0, title.IndexOf("|", System.StringComparison.Ordinal)).Trim();
            parsed.IsTournament = title.Contains("| Level");
            parsed.IsFast = title.StartsWith("Speed ");
            parsed.IsFixedLimit = title.Contains("| FL ");
            // Omaha is " Omaha " with spaces on both sides or "PLO", and everything that isn't
            // Omaha is taken as Hold'em.
            parsed.IsOmaha = title.Contains(" Omaha ") || title.Contains("PLO");
            parsed.IsPotLimit = title.Contains("| PL ");
            parsed.IsHoldem = !parsed.IsOmaha;
            return parsed;
        }
    }
}
