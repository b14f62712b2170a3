using System.Collections.Generic;
using Common;
using Npgsql;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess.Entities;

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

        /// <summary>
        /// The stored summaries after the last built one, in id order, as ImportSummaries builds them.
        /// </summary>
        public IEnumerable<TournamentSummaryDbData> GetUnbuiltSummaries()
        {
            return global::Common.QueryExtensions.ExecuteQuery(
                "select id, data from tournament_summaries where id > @maxBuilt order by id",
                r => new TournamentSummaryDbData { IdInDatabase = r.GetInt32(0), Data = ProtoHelper.Deserialize<TournamentSummaryParseData>((byte[])r[1]) },
                null, null, Gurock.SmartInspect.Level.Error,
                new NpgsqlParameter("maxBuilt", DatabaseService.GetIntValue(DatabaseService.MaxImportedSummaryIdKey)));
        }

        public void MarkMaxSummaryIdBuilt(int summaryId)
        {
            DatabaseService.SetValue(DatabaseService.MaxImportedSummaryIdKey, summaryId);
        }
    }
}
