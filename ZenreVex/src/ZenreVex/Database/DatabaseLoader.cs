using System.IO;
using System.Threading.Tasks;
using Common;
using ZenreVex.Common;

namespace ZenreVex.Database
{
    /// <summary>
    /// Gets the database server ready at startup: for the bundled server it creates the cluster
    /// when its data directory is missing and starts the server when it is not running.
    /// </summary>
    public static class DatabaseLoader
    {
        public static Task LoadAsync(ILoadStatusObserver observer)
        {
            return Task.Run(() =>
            {
                ConfigDbServer config = ConfigDbServer.I;
                if (config.IsUsingCustomServer)
                    return;

                if (!Directory.Exists(config.DataDirectory))
                {
                    observer?.OnStatusChanged(Properties.Loader.InitializingDatabaseCluster);
                    PgBundledServerHelper.InitCluster(config.DataDirectory, config.BundledServerConnection);
                }

                if (!PgBundledServerHelper.IsServerActive(config.DataDirectory, LogSessions.Database))
                {
                    observer?.OnStatusChanged(Properties.Loader.StaringDatabaseServer);
                    PgBundledServerHelper.StartServer(config.DataDirectory, config.BundledServerConnection.Port);
                }
            });
        }

        public static Task CreateDatabaseIfNotExists(string databaseName, ServerConnection sc, ILoadStatusObserver observer)
        {
            return Task.Run(() =>
            {
                if (PgDatabaseHelper.DatabaseExists(databaseName, sc))
                    return;

                observer?.OnStatusChanged(Properties.Loader.CreatingDatabase);
                DatabaseService.CreateDatabase(sc, databaseName);
            });
        }
    }
}
