/*
 * Orders import files so hand histories come before tournament summaries, with each group sorted
 * ordinally by full path.
 */
using Common;
using ZenreVex.ParseAndProcess.Helpers;
using System.Collections.Generic;

namespace ZenreVex.Import.AutoImport
{
    public class AutoImportFilesSorter : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            var isXTournamentSummary = TournamentSummaryParseHelper.IsTournamentSummary(FileHelper.GetJustFileName(x));
            var isYTournamentSummary = TournamentSummaryParseHelper.IsTournamentSummary(FileHelper.GetJustFileName(y));

            if (isXTournamentSummary == isYTournamentSummary)
                return string.CompareOrdinal(x, y);

            // For example, summary "a" compared with hand history "b" returns 1, which places "b"
            // first.
            return isXTournamentSummary ? 1 : -1;
        }
    }
}
