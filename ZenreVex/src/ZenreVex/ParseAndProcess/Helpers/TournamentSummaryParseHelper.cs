using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess.Entities;

namespace ZenreVex.ParseAndProcess.Helpers
{
    /// <summary>
    /// Picks the room's tournament summary parser for a file or a summary text.
    /// </summary>
    public static class TournamentSummaryParseHelper
    {
        private static readonly List<ITournamentSummaryParser> Parsers = new List<ITournamentSummaryParser>
        {
            new PokerStarsSummaryParser(),
            new PacificSummaryParser(),
            new WinamaxSummaryParser(),
            new PokerTrackerSummaryParser()
        };

        /// <summary>
        /// Whether the file name is that of a summary for any of the rooms.
        /// </summary>
        public static bool IsTournamentSummary(string fileName)
        {
            return Parsers.Any(p => p.IsTournamentSummary(fileName));
        }

        /// <summary>
        /// Null when no parser accepts the text.
        /// </summary>
        public static ITournamentSummaryParser GetParser(string summaryText)
        {
            return Parsers.FirstOrDefault(p => p.CanParse(summaryText));
        }

        /// <summary>
        /// Throws when no parser accepts the text or the text is broken.
        /// </summary>
        public static TournamentSummaryParseData Parse(string summaryText)
        {
            var parser = GetParser(summaryText) ?? throw new InvalidOperationException("Not a tournament summary");
            return parser.Parse(summaryText.GetStrokes());
        }

        /// <summary>
        /// Logs any failure and returns null.
        /// </summary>
        public static TournamentSummaryParseData ParseOrCatch(string summaryText)
        {
            try
            {
                return Parse(summaryText);
            }
            catch (Exception ex)
            {
                LogSessions.Main.LogExceptionUnique("in TournamentSummaryParseHelper.ParseOrCatch", ex);
                return null;
            }
        }

        /// <summary>
        /// Start date of the tournament; null when no parser accepts the text or it has no date.
        /// </summary>
        public static DateTime? ParseDateTime(string summaryText)
        {
            return GetParser(summaryText)?.ParseDateTime(summaryText);
        }
    }
}
