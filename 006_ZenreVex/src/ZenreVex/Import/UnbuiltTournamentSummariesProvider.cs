using ZenreVex.Database;

namespace ZenreVex.Import
{
    /// <summary>
    /// The tournament-summary counters in key_value: summaries stored, summaries built into the
    /// statistics, and the id of the last built one.
    /// </summary>
    public class UnbuiltTournamentSummariesProvider
    {
        public void IncrementSummariesCount(int count = 1)
        {
            DatabaseService.IncrementValue(DatabaseService.TournamentSummariesCountKey, count);
        }

        public void IncrementSummariesBuiltCount(int count)
        {
            DatabaseService.IncrementValue(DatabaseService.TournamentSummariesBuiltCountKey, count);
        }

        public void MarkMaxSummaryIdBuilt(int summaryId)
        {
            DatabaseService.SetValue(DatabaseService.MaxImportedSummaryIdKey, summaryId);
        }
    }
}
