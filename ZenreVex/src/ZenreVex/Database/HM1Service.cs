/*
 * HM1Service reads hand history text from a database whose hands are stored in handhistories and
 * keyed by pokerhand_id. The presence of the holecards table marks a database of this type. It
 * supplies only SQL text and the newest id; SideTrackerServiceBase runs the queries and keeps the
 * import cursor.
 */
using Common;
using System;
using ZenreVex.Import;
using Npgsql;

namespace ZenreVex.Database
{
    public class HM1Service : SideTrackerServiceBase
    {
        public override string UniqueTable => "holecards";

        public HM1Service(string databaseName, ServerConnection serverConnection) : base(databaseName, serverConnection)
        {
        }

        public override int GetLastHandIdInDatabase()
        {
            // Returns the highest pokerhand_id. The base class uses it as the upper bound of the
            // next new-hands range and then stores it as the new cursor.
            return global::Common.QueryExtensions.ExecuteInt($"select pokerhand_id from handhistories order by pokerhand_id desc limit 1", GetConnection());
        }

        /// <summary>
        /// The range excludes the lower bound and includes the upper one. For example, 100 and 105
        /// select pokerhand_id 101 through 105.
        /// </summary>
        protected override string GetNewHandsQuery(int lastImportedHandId, int lastHandIdInDatabase)
        {
            return
                $"select handhistory from handhistories where {lastImportedHandId} < pokerhand_id  and pokerhand_id <= {lastHandIdInDatabase}";
        }

        protected override string GetAllHandsQuery()
        {
            return "select handhistory from handhistories";
        }
        /// <summary>
        /// Hand histories hold no play time here, so the query joins pokerhands on pokerhand_id to
        /// filter on handtimestamp.
        /// </summary>
        protected override string GetAllHandsQuery(DateTime minDatePlayed)
        {
            return $@"SELECT 
                                      handhistories.handhistory
                                    FROM 
                                      public.handhistories, 
                                      public.pokerhands
                                    WHERE 
                                      handhistories.pokerhand_id = pokerhands.pokerhand_id AND
                                      pokerhands.handtimestamp >= timestamp '{minDatePlayed.ToString(DateTimeHelper.Format_yyyy_mm_dd_H_mm_ss)}';";
        }


    }
}
