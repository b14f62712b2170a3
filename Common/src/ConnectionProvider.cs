/*
 * Opens a database connection through the static provider, which must be assigned before GetOpened
 * is called.
 */
using Npgsql;

namespace Common
{
    public class ConnectionProvider
    {
        public static IConnectionProvider IConnectionProvider;
        public static NpgsqlConnection GetOpened()
        {
            return IConnectionProvider.ServerConnection.Open(IConnectionProvider.DatabaseName);
        }
    }
}
