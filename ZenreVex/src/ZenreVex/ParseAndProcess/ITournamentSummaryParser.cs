/*
 * Contract for tournament summary parsers: file-name and header-text checks for a summary, Parse
 * building the result from its lines, and ParseDateTime reading a start time.
 */
using System;
using System.Collections.Generic;
using ZenreVex.ParseAndProcess.Entities;

namespace ZenreVex.ParseAndProcess
{
    public interface ITournamentSummaryParser
    {
        TournamentSummaryParseData? Parse(List<string> summaryStrokes);

        bool CanParse(string text);

        bool IsTournamentSummary(string fileName);

        DateTime? ParseDateTime(string summaryText);
    }
}
