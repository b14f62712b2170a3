using System;
using System.Collections.Generic;
using Common;
using Npgsql;
using ZenreVex.Database;
using ZenreVex.Import.Entities;

namespace ZenreVex.Import
{
    /// <summary>
    /// Hands whose statistics are not built yet: those in handhistory after the key
    /// hh_id_of_last_built_hand. Marks are kept in memory until Flush writes them to key_value.
    /// </summary>
    public class UnbuiltHandsProvider : IUnbuiltHandsProvider
    {
        private readonly object _sync = new object();
        private int _maxBuiltHhId;
        private int _builtCount;

        public IEnumerable<HandHistoryFromDb> GetUnbuiltHands()
        {
            return GetUnbuiltHands(DateTime.MinValue);
        }

        public IEnumerable<HandHistoryFromDb> GetUnbuiltHands(DateTime minDatePlayed)
        {
            return global::Common.QueryExtensions.ExecuteQuery(
                "select hh_id, room_id, hh from handhistory where hh_id > @lastBuilt and date_played >= @minDate order by hh_id",
                h => new HandHistoryFromDb(h[2].ToString(), h[0].ToInt(), (ZenreVex.Poker.Rooms)h[1].ToInt()), null, null, Gurock.SmartInspect.Level.Error,
                new NpgsqlParameter("lastBuilt", DatabaseService.GetIntValue(DatabaseService.HhIdOfLastBuiltHandKey)),
                new NpgsqlParameter("minDate", minDatePlayed));
        }

        public int GetUnbuiltHandsCount(DateTime minDatePlayed)
        {
            return global::Common.QueryExtensions.ExecuteSingleValue(
                "select count(*) from handhistory where hh_id > @lastBuilt and date_played >= @minDate", h => Convert.ToInt32(h), null,
                new NpgsqlParameter("lastBuilt", DatabaseService.GetIntValue(DatabaseService.HhIdOfLastBuiltHandKey)),
                new NpgsqlParameter("minDate", minDatePlayed));
        }

        public int GetUnbuiltHandsCount()
        {
            return GetUnbuiltHandsCount(DateTime.MinValue);
        }

        public bool HasUnbuiltHands()
        {
            return GetUnbuiltHandsCount() > 0;
        }

        public void MarkHandAsBuilt(int hhId)
        {
            lock (_sync)
            {
                _maxBuiltHhId = Math.Max(_maxBuiltHhId, hhId);
                _builtCount++;
            }
        }

        public void Flush()
        {
            lock (_sync)
            {
                if (_builtCount == 0)
                    return;
                DatabaseService.SetValue(DatabaseService.HhIdOfLastBuiltHandKey, Math.Max(_maxBuiltHhId, DatabaseService.GetIntValue(DatabaseService.HhIdOfLastBuiltHandKey)));
                DatabaseService.IncrementValue(DatabaseService.BuiltHandsCountKey, _builtCount);
                _builtCount = 0;
            }
        }

        public bool HasBuiltHands()
        {
            return DatabaseService.GetBuiltHandsCount() > 0;
        }

        /// <summary>
        /// A hand the auto import has built at once counts as built.
        /// </summary>
        public static void IncreamentBuiltHandsCount()
        {
            DatabaseService.IncrementValue(DatabaseService.BuiltHandsCountKey, 1);
        }
    }
}
