/*
 * HM2Service reads hand history text from a database where hands are keyed by handhistory_id, and
 * the tooltips table identifies this database type. Unlike HM1Service, the timestamp lives on
 * handhistories itself, so date filtering needs no join.
 */
using Common;
using ZenreVex.Import;
using Npgsql;
using System;

namespace ZenreVex.Database
{
    public class HM2Service : SideTrackerServiceBase
    {
        public override string UniqueTable => "tooltips";

        
        public HM2Service(string databaseName, ServerConnection serverConnection) : base(databaseName, serverConnection)
        {
        }

        public override int GetLastHandIdInDatabase()
        {
            // Gives the highest handhistory_id, which becomes the inclusive upper bound and the
            // next cursor in the base class.
            return global::Common.QueryExtensions.ExecuteInt("select handhistory_id from handhistories order by handhistory_id desc limit 1", GetConnection());
        }

        protected override string GetNewHandsQuery(int lastImportedHandId, int lastHandIdInDatabase)
        {
            return
                $"select handhistory from handhistories where {lastImportedHandId} < handhistory_id  and handhistory_id <= {lastHandIdInDatabase}";
        }

        protected override string GetAllHandsQuery()
        {
            return "select handhistory from handhistories";
        }
        protected override string GetAllHandsQuery(DateTime minDatePlayed)
        {
            // The date is formatted with the shared format string and spliced into a SQL timestamp
            // literal.
            return $"select handhistory from handhistories where handtimestamp >= timestamp '{minDatePlayed.ToString(DateTimeHelper.Format_yyyy_mm_dd_H_mm_ss)}'";
        }
    }
}
