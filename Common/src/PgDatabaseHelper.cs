using System;
using System.Collections.Generic;
using Npgsql;

namespace Common
{
    /// <summary>
    /// PostgreSQL catalogue and maintenance helpers. Methods without a connection or server
    /// argument use ConnectionProvider; a passed connection is left open.
    /// </summary>
    public static class PgDatabaseHelper
    {
        public static bool DatabaseExists(string databaseName, ServerConnection sc)
        {
            using (var conn = sc.Open())
            using (var cmd = new NpgsqlCommand("SELECT 1 FROM pg_database WHERE datname = @name", conn))
            {
                cmd.Parameters.AddWithValue("name", databaseName);
                return cmd.ExecuteScalar() != null;
            }
        }

        public static void DropDatabase(ServerConnection sc, string databaseName)
        {
            // Pooled idle connections to the database would block the drop.
            NpgsqlConnection.ClearAllPools();
            using (var conn = sc.Open())
            {
                using (var cmd = new NpgsqlCommand("SELECT pg_terminate_backend(pid) FROM pg_stat_activity WHERE datname = @name AND pid <> pg_backend_pid()", conn))
                {
                    cmd.Parameters.AddWithValue("name", databaseName);
                    cmd.ExecuteNonQuery();
                }

                using (var cmd = new NpgsqlCommand($"DROP DATABASE IF EXISTS \"{databaseName.Replace("\"", "\"\"")}\"", conn))
                    cmd.ExecuteNonQuery();
            }
        }

        public static IEnumerable<string> GetAllDatabases(ServerConnection sc)
        {
            var result = new List<string>();
            using (var conn = sc.Open())
            using (var cmd = new NpgsqlCommand("SELECT datname FROM pg_database WHERE datistemplate = false", conn))
            using (var reader = cmd.ExecuteReader())
                while (reader.Read())
                    result.Add(reader.GetString(0));
            return result;
        }

        public static bool TableExists(string tableName, NpgsqlConnection conn)
        {
            using (var cmd = new NpgsqlCommand("SELECT 1 FROM information_schema.tables WHERE table_schema = current_schema() AND table_name = @name", conn))
            {
                cmd.Parameters.AddWithValue("name", tableName);
                return cmd.ExecuteScalar() != null;
            }
        }

        public static bool TableExists(string tableName, string databaseName, ServerConnection sc)
        {
            using (var conn = sc.Open(databaseName))
                return TableExists(tableName, conn);
        }

        public static bool TablesExists(string tableName1, string tableName2, NpgsqlConnection conn)
        {
            return TableExists(tableName1, conn) && TableExists(tableName2, conn);
        }

        public static void ClearTable(string tableName)
        {
            using (var conn = ConnectionProvider.GetOpened())
            using (var cmd = new NpgsqlCommand($"DELETE FROM {tableName}", conn))
                cmd.ExecuteNonQuery();
        }

        public static void AddColumnIfNotExists(string tableName, string columnName, string columnType)
        {
            using (var conn = ConnectionProvider.GetOpened())
            using (var cmd = new NpgsqlCommand($"ALTER TABLE {tableName} ADD COLUMN IF NOT EXISTS {columnName} {columnType}", conn))
                cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Escapes a value for a single-quoted SQL string literal.
        /// </summary>
        public static string ReplacePgChars(string value)
        {
            return value?.Replace("'", "''");
        }

        public static string GetVersion()
        {
            using (var conn = ConnectionProvider.GetOpened())
            using (var cmd = new NpgsqlCommand("SHOW server_version", conn))
                return cmd.ExecuteScalar()?.ToString();
        }

        /// <summary>
        /// Reads every row of the command and closes its connection.
        /// </summary>
        public static IEnumerable<T> ExecuteQuery<T>(NpgsqlCommand cmd, Func<NpgsqlDataReader, T> read)
        {
            var result = new List<T>();
            using (cmd.Connection)
            {
                if (cmd.Connection.State != System.Data.ConnectionState.Open)
                    cmd.Connection.Open();
                using (var reader = cmd.ExecuteReader())
                    while (reader.Read())
                        result.Add(read(reader));
            }
            return result;
        }

        /// <summary>
        /// Large objects are protobuf bytes kept in the large_objects table; the id is its row id.
        /// </summary>
        public static uint SerializeLargeObect<T>(this T obj)
        {
            using (var conn = ConnectionProvider.GetOpened())
            using (var cmd = new NpgsqlCommand("INSERT INTO large_objects (data) VALUES (@data) RETURNING id", conn))
            {
                cmd.Parameters.AddWithValue("data", ProtoHelper.SerializeToBytes(obj));
                return Convert.ToUInt32(cmd.ExecuteScalar());
            }
        }

        public static T DeserializeLargeObject<T>(uint id)
        {
            using (var conn = ConnectionProvider.GetOpened())
            using (var cmd = new NpgsqlCommand("SELECT data FROM large_objects WHERE id = @id", conn))
            {
                cmd.Parameters.AddWithValue("id", (int)id);
                return ProtoHelper.Deserialize<T>((byte[])cmd.ExecuteScalar());
            }
        }

        public static void DeleteLargeObject(uint id)
        {
            using (var conn = ConnectionProvider.GetOpened())
            using (var cmd = new NpgsqlCommand("DELETE FROM large_objects WHERE id = @id", conn))
            {
                cmd.Parameters.AddWithValue("id", (int)id);
                cmd.ExecuteNonQuery();
            }
        }
    }
}
