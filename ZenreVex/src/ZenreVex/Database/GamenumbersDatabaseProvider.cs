/*
 * Reads a room's game numbers from the gamenumbers and gamenumbers_import tables and can cancel a
 * running command. Both query methods are iterators, so the connection and command are created
 * only when the caller starts enumerating. They are disposed when enumeration finishes or is
 * abandoned.
 */
using System;
using System.Collections.Generic;
using Common;
using ZenreVex.Common;
using ZenreVex.Import;
using ZenreVex.Poker;
using Npgsql;
using static Common.PgDatabaseHelper;
namespace ZenreVex.Database
{
    public class GamenumbersDatabaseProvider
    {
        #region Fields
        /// <summary>
        /// Holds the command that CancelCommand acts on; it starts out empty.
        /// </summary>
        private readonly ObjectReference<NpgsqlCommand> commandReference = new ObjectReference<NpgsqlCommand>(null);


        #endregion
        /// <summary>
        /// Returns numbers above gamenumber from gamenumbers together with numbers below it from
        /// gamenumbers_import. UNION drops duplicate values, and the given number itself is
        /// excluded from both parts.
        /// </summary>
        public IEnumerable<long> GetGamenumbersGreaterAndPrev(
                                                              short roomId,
                                                              long gamenumber)
        {
            using (var cmd = DatabaseContext.CreateConnection().CreateCommand())
            {
                cmd.CommandText = $"SELECT gamenumber FROM gamenumbers WHERE room_id={roomId} AND gamenumber > {gamenumber} UNION SELECT gamenumber FROM gamenumbers_import WHERE room_id={roomId} AND gamenumber < {gamenumber}";
                var gnmbs = ExecuteQuery<long>(cmd, h => Convert.ToInt64(h[0]));
                foreach (long gnmb in gnmbs)
                {
                    yield return gnmb;
                }
            }
        }


        /// <summary>
        /// Returns numbers at or above minGamenumber from gamenumbers and numbers at or below
        /// maxGamenumber from gamenumbers_import, with both bounds inclusive. With 50 and 100 it
        /// yields every stored number from 50 up plus every import number up to 100. The room is
        /// written into the SQL as its integer value.
        /// </summary>
        public IEnumerable<long> GetGamenmbBetweenAndPrev(Rooms roomId, long minGamenumber, long maxGamenumber)
        {
            using (var cmd = DatabaseContext.CreateConnection().CreateCommand())
            {
                cmd.CommandText = $"SELECT gamenumber FROM gamenumbers WHERE room_id={(int) roomId} AND gamenumber >= {minGamenumber} UNION SELECT gamenumber FROM gamenumbers_import WHERE room_id={(int) roomId} AND gamenumber <= {maxGamenumber}";
                var gnmbs = ExecuteQuery<long>(cmd, h => Convert.ToInt64(h[0]));
                foreach (long gnmb in gnmbs)
                {
                    yield return gnmb;
                }
            }               

        }

        #region Public Methods and Operators

        /// <summary>
        /// Does nothing when no command is stored; an exception from Cancel is logged rather than
        /// thrown.
        /// </summary>
        public void CancelCommand()
        {
            try
            {
                if (commandReference.Value != null)
                {
                    commandReference.Value.Cancel();
                }
            }
            catch (Exception e)
            {
                LogSessions.Import.LogException("in GamenumbersDbService.CancelCommand", e);
            }
            
        }
        #endregion
    }
}
