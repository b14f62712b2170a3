/*
 * HandsFromDatabaseProvider offers helpers that load HandRecord objects from the local handhistory
 * table, either for a list of ids or for a single id.
 */
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.Poker;
using HandModels;
using Common;
using Gurock.SmartInspect;
using Npgsql;

namespace ZenreVex.Database
{
    public static class HandsFromDatabaseProvider
    {
        public static IEnumerable<HandRecord> ToHandsFromDatabase(this IEnumerable<int> handIds, bool processed = true, bool excludeHandsWithError = true)
        {
            // Null or empty input returns an empty list without creating an enumerator or opening
            // a connection.
            if (handIds == null || !handIds.Any())
                return new List<HandRecord>(); //return empty enumerable if there are no hands to load

            return new HandsFromDatabaseSequentialEnumerator(handIds).ToRepeatableIEnumerable().NotNull(); // convert into repeatable enum
        }

        public static HandRecord GetHand(int idInDatabase)
        {
            // The id is interpolated straight into the SQL. FirstOrDefault returns null when no
            // row has that hh_id.
            return $@"select hh_id, room_id,hh from handhistory WHERE hh_id = {idInDatabase}"
                .ExecuteQuery(h => HandRecord.Parse(h[0].ToInt(), (Rooms)h[1].ToInt(), h[2].ToString())).FirstOrDefault();
        }
    }
}
