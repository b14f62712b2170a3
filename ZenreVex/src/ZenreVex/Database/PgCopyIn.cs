using System;
using Common;
using Npgsql;

namespace ZenreVex.Database
{
    /// <summary>
    /// One binary COPY ... FROM STDIN on its own connection: each Write adds a row, Dispose
    /// completes the COPY so the rows are committed together.
    /// </summary>
    public abstract class PgCopyIn<T> : IDisposable
    {
        private readonly NpgsqlConnection _connection;
        private readonly NpgsqlBinaryImporter _importer;

        protected PgCopyIn(ServerConnection serverConnection, string databaseName, string copySql)
        {
            _connection = serverConnection.Open(databaseName);
            _importer = _connection.BeginBinaryImport(copySql);
        }

        protected abstract void WriteIntoStream(T item, NpgsqlBinaryImporter writer);

        public void Write(T item)
        {
            _importer.StartRow();
            WriteIntoStream(item, _importer);
        }

        public void Dispose()
        {
            try
            {
                _importer.Complete();
                _importer.Dispose();
            }
            finally
            {
                _connection.Dispose();
            }
        }
    }
}
