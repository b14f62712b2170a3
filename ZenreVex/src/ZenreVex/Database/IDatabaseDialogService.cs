/*
 * Shows a database connection dialog and returns its result.
 */
using Common;
using Npgsql;

namespace ZenreVex.Database
{
    public interface IDatabaseDialogService
    {
        /// <summary>
        /// allowedDatabaseTypes is a flags value, so several database kinds can be allowed at once;
        /// the optional filter defaults to null.
        /// </summary>
        DatabaseDialogResult ShowDialog(ServerConnection initialServerConnection, DatabaseTypes allowedDatabaseTypes, string initialDatabase, bool isStartupDialog, bool allowCreateDatabse, IDatabaseFilter iDatabaseFilter = null);
    }
}
