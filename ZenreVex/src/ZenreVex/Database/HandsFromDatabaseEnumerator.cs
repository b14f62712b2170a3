/*
 * HandsFromDatabaseEnumerator streams HandRecord objects from the local database. On the first
 * MoveNext it asks the delegate for the SQL once. Reading DataReader then lazily opens the
 * connection, builds the command and executes the reader through a chain of properties. Each row
 * must supply id, room id and hand text in that order. Rows that fail to parse are logged and
 * skipped. Dispose releases all three database objects, and Reset only calls Dispose, so the
 * cached query is kept and rerun on a fresh connection at the next MoveNext.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenreVex.Common;
using HandModels;
using Common;
using Gurock.SmartInspect;
using Npgsql;

namespace ZenreVex.Database
{
    public sealed class HandsFromDatabaseEnumerator : IEnumerator<HandRecord>
    {
        private readonly Func<string> _getQuery;

        //Current state
        private HandRecord _current;
        /// <summary>
        /// This is set on the first MoveNext and is never cleared, not even by Reset or Dispose.
        /// </summary>
        private string _query;

        #region IDbconnection stuff

        private NpgsqlConnection _connection;
        private NpgsqlCommand _command;
        private NpgsqlDataReader _dataReader;
        #endregion
        public HandsFromDatabaseEnumerator(Func<string> getQuery)
        {
            _getQuery = getQuery;
        }

        public void Dispose()
        {
            _dataReader?.Dispose();
            _command?.Dispose();
            if (_connection != null)
            {

                // The connection is closed and then disposed, after the reader and command that
                // depend on it.
                _connection.Close();
                _connection.Dispose();
            }

            _dataReader = null;
            _command = null;
            _connection = null;
        }

        public bool MoveNext()
        {
            if (_query == null)
            {
                _query = _getQuery();
            }

            var ok = false;

            // The loop keeps reading until one row parses, so it returns false only when the
            // reader runs out of rows, never because of a bad row.
            while (!ok)
            {
                var canRead = DataReader.Read();
                if (!canRead)
                {
                    return false;
                }

                try
                {
                    // The column order is fixed: 0 is the id, 1 is the room id cast to Rooms, and
                    // 2 is the hand text.
                    _current = HandRecord.Parse(DataReader[0].ToInt(), (Poker.Rooms)DataReader[1].ToInt(), DataReader[2].ToString());
                    ok = true;
                }
                catch (Exception ex)
                {
                    LogSessions.Database.LogExceptionUnique("In " + nameof(HandsFromDatabaseEnumerator) + "." + nameof(MoveNext), ex, null, Level.Warning);
                }
            }


            return true;
        }

        public void Reset()
        {
            Dispose();
        }

        public HandRecord Current => _current;
        object IEnumerator.Current => Current;

        public string Query => _query;

        /// <summary>
        /// Each property creates its object on first access, so touching DataReader opens the
        /// connection and executes the command in one step.
        /// </summary>
        public NpgsqlConnection Connection => _connection ?? (_connection = ConnectionProvider.GetOpened());

        public NpgsqlCommand Command => _command ?? (_command = new NpgsqlCommand(Query, Connection));

        public NpgsqlDataReader DataReader => _dataReader ?? (_dataReader = Command.ExecuteReader());

    }
}
