/*
 * Turns a table window title into a ParsedTitle of game flags through four IResolver variants,
 * each keyed on its own substrings and separator. HoldemTitleParser leaves TableName unset, while
 * the other three cut it from the text before the first dash or pipe. In every variant IsHoldem is
 * just the negation of IsOmaha.
 */
using System;
using App.Choices;
using App.Hud.Display;

namespace HandTitleParsers
{
    public class HoldemTitleParser : IResolver
    {
        public ParsedTitle Resolve(string title)
        {
            ParsedTitle parsed = new ParsedTitle()
            {
                Title = title,
                IsFixedLimit = title.Contains("FL "),
                IsPotLimit = title.Contains("PL "),
                IsTournament = title.Contains(" Level "),
                IsOmaha = title.Contains("Omaha ")
            };
            // Any one of the three bracketed markers marks the table as fast-fold; like the other
            // checks here, string.Contains matches case-sensitively.
            parsed.IsFastFold = title.Contains("[Fast Fold ") || title.Contains("[Hold'em] Size ") || title.Contains("[Boost ");
            parsed.IsHoldem = !parsed.IsOmaha;
            return parsed;
        }
    }

    public class DashTitleParser : IResolver
    {
        public ParsedTitle Resolve(string title)
        {
            // A title with no dash makes IndexOf return -1 and Substring throw
            // ArgumentOutOfRangeException, so this parser needs dashed titles; "Main - NL 50"
            // gives TableName "Main".
            ParsedTitle parsed = new ParsedTitle()
            {
                Title = title,
                TableName = title.Substring(0, title.IndexOf("-", StringComparison.Ordinal)).Trim(),
                IsTournament = false,
                IsFastFold = false,
                IsFixedLimit = false
            };
            parsed.IsOmaha = title.Contains("Omaha") || title.Contains("PLO");
            // Pot limit is taken to hold exactly when the game is Omaha; no separate limit marker
            // is read.
            parsed.IsPotLimit = parsed.IsOmaha;
            parsed.IsHoldem = !parsed.IsOmaha;
            return parsed;
        }
    }

    public class TableTitleParser : IResolver
    {
        public ParsedTitle Resolve(string title)
        {
            // IsTournament rests only on the word "Table" appearing anywhere in the title, and
            // Omaha only on "PLO".
            ParsedTitle parsed = new ParsedTitle()
            {
                Title = title,
                TableName = title.Substring(0, title.IndexOf("-", StringComparison.Ordinal)).Trim(),
                IsTournament = title.Contains("Table"),
                IsFastFold = false,
                IsFixedLimit = false,
                IsOmaha = title.Contains("PLO")
            };
            parsed.IsPotLimit = parsed.IsOmaha;
            parsed.IsHoldem = !parsed.IsOmaha;
            return parsed;
        }
    }

    public class PipeTitleParser : IResolver
    {
        public ParsedTitle Resolve(string title)
        {
            // Same scheme as the dash variant but split on "|"; "Ante" anywhere in the title marks
            // a tournament.
            ParsedTitle parsed = new ParsedTitle()
            {
                Title = title,
                TableName = title.Substring(0, title.IndexOf("|", StringComparison.Ordinal)).Trim(),
                IsTournament = title.Contains("Ante"),
                IsFastFold = false,
                IsFixedLimit = false,
                IsOmaha = title.Contains("PLO")
            };
            parsed.IsPotLimit = parsed.IsOmaha;
            parsed.IsHoldem = !parsed.IsOmaha;
            return parsed;
        }
    }
}
