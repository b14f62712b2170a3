/*
 * Opens Npgsql connections from a ServerConnection, either to a named database or to "postgres",
 * and offers a probe that reports whether opening succeeds. The connection string is the
 * ServerConnection text with a Database entry appended.
 */
using System;
using Npgsql;

namespace Common
{
    public static class ConnectionExtensions
    {
        public static bool TryOpen(this ServerConnection sc)
        {
            try
            {
                // The probe connection is disposed at once. Any exception, including the wrapped
                // one from Open, makes the probe return false.
                Open(sc).Dispose();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static NpgsqlConnection Open(this ServerConnection sc)
        {
            return Open(sc, "postgres");
        }

        public static NpgsqlConnection Open(this ServerConnection sc, string dbName)
        {
            try
            {
                // If sc is null, the null-conditional gives an empty prefix and only the Database
                // entry remains.
                var conn = new NpgsqlConnection(sc?.ToString() + $"Database={dbName}");
                conn.Open();
                return conn;
            }
            catch (Exception e)
            {
                // Wrapping keeps the original Npgsql error as the InnerException.
                throw new InvalidOperationException("Failed to open database connection. Please, check your PostgreSQL database settings and reboot your computer.", e);
            }
        }
    }
}
