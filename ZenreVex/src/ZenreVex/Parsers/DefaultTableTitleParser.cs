/*
 * Parses a generic window title by substring tests. The table name is taken from before the first
 * hyphen, " Rush " marks a fast game, and " Omaha " decides between Omaha and Hold'em.
 */
using App.Choices;
using App.Hud.Display;

namespace ZenreVex.Parsers
{
    public class DefaultTableTitleParser : IResolver
    {
        public ParsedTitle Resolve(string title)
        {
            ParsedTitle parsed = new ParsedTitle();
            parsed.Title = title;
            // A title without a hyphen makes Substring throw.
            parsed.TableName = title.Substring(0, title.IndexOf("-", System.StringComparison.Ordinal) - 1);
            parsed.IsCap = title.Contains("CAP") || title.Contains("Cap");
            parsed.IsTournament = title.Contains("Tournament");
            parsed.IsFast = title.Contains(" Rush ");
            parsed.IsFixedLimit = title.Contains("FL Hold'em");
            parsed.IsOmaha = title.Contains(" Omaha ");
            parsed.IsHoldem = !parsed.IsOmaha;
            return parsed;
        }
    }
}
