/*
 * SideTrackerServiceBase is the shared base for reading hand history text from another tracker's
 * PostgreSQL database. Subclasses supply the SQL, the newest hand id and a table whose presence
 * identifies the database type. The base runs each query on a connection from GetConnection and
 * maps the first column of each row to a string. GetNewHands reads hands incrementally by keeping
 * LastImportedHandId between calls.
 */
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Import;
using Npgsql;
using System;
using System.Collections.Generic;


namespace ZenreVex.Database
{
    public abstract class SideTrackerServiceBase : ISideTrackerService
    {
        private string _databaseName;
        private ServerConnection _serverConnection;

        public string DatabaseName { get { return _databaseName; } set { _databaseName = value; } }
        public ServerConnection ServerConnection { get { return _serverConnection; } set { _serverConnection = value; } }

        public abstract string UniqueTable { get; }


        /// <summary>
        /// The value -1 means no id has been recorded yet. Because the range query runs only when
        /// the cursor is above 0, the first GetNewHands call yields nothing and just stores the
        /// current newest id.
        /// </summary>
        public int LastImportedHandId = -1;


        public SideTrackerServiceBase(string databaseName, ServerConnection serverConnection)
        {
            DatabaseName = databaseName;
            ServerConnection = serverConnection;
        }

        public abstract int GetLastHandIdInDatabase();
        public virtual IEnumerable<string> GetNewHands()
        {
            int lastHandIdInDatabase = GetLastHandIdInDatabase();

            // A cursor more than 50 ahead of the database's newest id only logs a warning. For
            // example, cursor 300 with newest 200 gives a gap of 100, so nothing is read and the
            // cursor drops to 200.
            if ((LastImportedHandId - lastHandIdInDatabase) > 50)
            {
                LogSessions.AutoImport.LogErrorUnqiue("Trying to autoimport from side tracker it is importing hands", "aisidetracker", Level.Warning);
            }
            else if (LastImportedHandId > 0)
            {
                foreach (var newHand in GetNewHandsQuery(LastImportedHandId, lastHandIdInDatabase).ExecuteQuery(h =>
                {
                    var hand = h[0].ToString();
                    // Text that starts with "File" or "ile" is passed through FromFirstToEnd with
                    // the two-character sequence backslash-n. Any other text is returned
                    // unchanged.
                    if (hand.StartsWith("File") || hand.StartsWith("ile"))
                    {
                        return hand.FromFirstToEnd("\\n");
                    }
                    else
                    {
                        return hand;
                    }
                }, GetConnection()))
                {
                    yield return newHand;
                }
            }

            // This is an iterator, so the cursor is stored only when enumeration runs past the
            // last yielded hand.
            LastImportedHandId = lastHandIdInDatabase;
        }
        protected abstract string GetNewHandsQuery(int lastImportedHandId, int lastHandIdInDatabase);

        public IEnumerable<string> GetAllHands()
        {
            // Unlike the date-filtered overload, these rows are returned as is, without
            // RemoveFirstIfUnnecessary.
            return GetAllHandsQuery().ExecuteQuery(h => h[0].ToString(), GetConnection());
        }
        protected abstract string GetAllHandsQuery();

        public IEnumerable<string> GetAllHands(DateTime minDatePlayed)
        {
            return GetAllHandsQuery(minDatePlayed).ExecuteQuery(h => UnnecessaryStrokesHelper.RemoveFirstIfUnnecessary(h[0].ToString()), GetConnection());
        }
        protected abstract string GetAllHandsQuery(DateTime minDatePlayed);


        public bool VerifyDatabaseType(NpgsqlConnection conn)
        {
            // The database type is recognized only by whether UniqueTable exists on the given
            // connection.
            return PgDatabaseHelper.TableExists(UniqueTable, conn);
        }

        public NpgsqlConnection GetConnection()
        {
            // Each call opens a connection from the stored server settings and database name.
            return ConnectionExtensions.Open(ServerConnection, DatabaseName);
        }
    }
}
