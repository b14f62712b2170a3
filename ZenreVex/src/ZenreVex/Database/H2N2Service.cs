/*
 * Reads hand history text from another tracker's PostgreSQL database, passing
 * ServerConnection.Open(DatabaseName) to each query. GetNewHands keeps the highest hh_id from its
 * previous call in lastImportedHandId, so repeated calls return only hands added since then.
 * GetAllHands returns every row regardless of date. VerifyDatabaseType checks for the
 * key_value_int table, using either a supplied connection or the stored name and server.
 */
using System;
using System.Collections.Generic;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using Npgsql;

using static Common.PgDatabaseHelper;

namespace ZenreVex.Database
{
    /// <summary>
    /// Reads hand histories from another tracker's PostgreSQL database on the given server.
    /// </summary>
    public class H2N2Service : ISideTrackerService
    {
        private string databaseName;

        #region Fields

        private ServerConnection serverConnection;

        #endregion

        public string DatabaseName
        {
            get
            {
                return this.databaseName;
            }
            set
            {
                this.databaseName = value;
            }
        }

        public ServerConnection ServerConnection
        {
            get
            {
                return this.serverConnection;
            }
            set
            {
                this.serverConnection = value;
            }
        }

        #region Constructors and Destructors

        public H2N2Service(string databaseName, ServerConnection serverConnection)
        {
            this.DatabaseName = databaseName;
            this.ServerConnection = serverConnection;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// -1 means GetNewHands has not run yet; after any call it holds the maximum hh_id read by
        /// that call.
        /// </summary>
        private int lastImportedHandId = -1;

        /// <summary>
        /// The hands stored since the previous call; the first call only notes the last hand.
        /// </summary>
        public IEnumerable<string> GetNewHands()
        {
            // The maximum is read before the range query and used as its @to bound, so hands
            // inserted after this read wait for the next call. Example: previous value 100,
            // current maximum 150, so hh_id 101 to 150 are returned and 150 is stored.
            int lastHandIdInDatabase = global::Common.QueryExtensions.ExecuteInt("select max(hh_id) from handhistory", this.ServerConnection.Open(this.DatabaseName));
            var hands = this.lastImportedHandId < 0
                ? new List<string>()
                : global::Common.QueryExtensions.ExecuteQuery("select hh from handhistory where hh_id > @from and hh_id <= @to order by hh_id",
                    h => h[0].ToString(), this.ServerConnection.Open(this.DatabaseName), null, Level.Error,
                    new NpgsqlParameter("from", this.lastImportedHandId), new NpgsqlParameter("to", lastHandIdInDatabase));
            // This is set on the first call too, which makes the next call start from the hands
            // present now.
            this.lastImportedHandId = lastHandIdInDatabase;
            return hands;
        }

        public IEnumerable<string> GetAllHands()
        {
            return global::Common.QueryExtensions.ExecuteQuery("select hh from handhistory", h => h[0].ToString(), this.ServerConnection.Open(this.DatabaseName), null, Level.Debug);
        }

        /// <summary>
        /// The date is ignored; every hand history is returned.
        /// </summary>
        public IEnumerable<string> GetAllHands(DateTime minDatePlayed)
        {
            return this.GetAllHands();
        }

        public bool VerifyDatabaseType(NpgsqlConnection conn)
        {
            if (conn != null)
            {
                // A table named key_value_int is taken as the mark of this database type.
                return TableExists("key_value_int", conn);
            }

            // Without a connection, the table check uses this service's own database name and
            // server connection.
            return TableExists("key_value_int", this.DatabaseName, this.ServerConnection);
        }

        #endregion


    }
}
