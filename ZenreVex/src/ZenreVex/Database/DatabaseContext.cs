using Common;
using Npgsql;

namespace ZenreVex.Database
{
    /// <summary>
    /// Opens connections to the program's database (ConnectionProvider's settings).
    /// </summary>
    public static class DatabaseContext
    {
        public static NpgsqlConnection CreateConnection()
        {
            return ConnectionProvider.GetOpened();
        }
    }
}
