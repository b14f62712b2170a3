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

        public IEnumerable<string> GetNewHands()
        {
            throw new NotImplementedException();
        }

        public IEnumerable<string> GetAllHands()
        {
            return QueryExtensions.ExecuteQuery("select hh from handhistory", h => h[0].ToString(), this.ServerConnection.Open(this.DatabaseName), null, Level.Debug);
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

            return TableExists("key_value_int", this.DatabaseName, this.ServerConnection);
        }

        #endregion


    }
}
