using System;
using System.Collections.Generic;
using Gurock.SmartInspect;
using Npgsql;

namespace Common
{
    /// <summary>
    /// Runs SQL text. Without a connection argument a new one comes from ConnectionProvider; a
    /// connection passed in is owned by the call and closed at its end. Results are read whole.
    /// </summary>
    public static class QueryExtensions
    {
        public static void ExecuteNonQuery(this string q, params NpgsqlParameter[] parameters)
        {
            ExecuteNonQuery(q, ConnectionProvider.GetOpened(), parameters);
        }

        public static void ExecuteNonQuery(this string q, NpgsqlConnection conn, params NpgsqlParameter[] parameters)
        {
            using (conn)
            using (var cmd = new NpgsqlCommand(q, conn))
            {
                cmd.Parameters.AddRange(parameters);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The first column of the first row as an int; 0 when there is no row or it is null.
        /// </summary>
        public static int ExecuteInt(this string q, NpgsqlConnection conn = null)
        {
            return ExecuteSingleValue(q, Convert.ToInt32, conn);
        }

        public static string ExecuteString(this string q)
        {
            return ExecuteSingleValue(q, h => h.ToString());
        }

        /// <summary>
        /// The first column of the first row through convert, or default(T) when there is no row
        /// or it is null.
        /// </summary>
        public static T ExecuteSingleValue<T>(this string q, Func<object, T> convert = null, NpgsqlConnection conn = null, params NpgsqlParameter[] parameters)
        {
            using (conn = conn ?? ConnectionProvider.GetOpened())
            using (var cmd = new NpgsqlCommand(q, conn))
            {
                cmd.Parameters.AddRange(parameters);
                object value = cmd.ExecuteScalar();
                if (value == null || value is DBNull)
                    return default(T);
                return convert != null ? convert(value) : (T)Convert.ChangeType(value, typeof(T));
            }
        }

        /// <summary>
        /// The command is put into commandReference while it runs so that another thread can
        /// cancel it; a failure is logged at logLevel and rethrown.
        /// </summary>
        public static IEnumerable<T> ExecuteQuery<T>(this string q, Func<NpgsqlDataReader, T> read, NpgsqlConnection conn = null,
            ObjectReference<NpgsqlCommand> commandReference = null, Level logLevel = Level.Error, params NpgsqlParameter[] parameters)
        {
            var result = new List<T>();
            try
            {
                using (conn = conn ?? ConnectionProvider.GetOpened())
                using (var cmd = new NpgsqlCommand(q, conn))
                {
                    cmd.Parameters.AddRange(parameters);
                    if (commandReference != null)
                        commandReference.Value = cmd;
                    using (var reader = cmd.ExecuteReader())
                        while (reader.Read())
                            result.Add(read(reader));
                }
            }
            catch (Exception e)
            {
                Logger.Main.LogException(logLevel, "in ExecuteQuery: " + q, e);
                throw;
            }
            finally
            {
                if (commandReference != null)
                    commandReference.Value = null;
            }
            return result;
        }
    }
}
