using Common;
using ZenreVex.Database;

namespace ZenreVex.Config
{
    /// <summary>
    /// The Database page: the server and database the program is connected to. The settings are
    /// changed on the Databases page, so this page only shows them.
    /// </summary>
    public class ConfigDatabaseViewModel : ObservableObject
    {
        public string DatabaseName => ConfigDbServer.I.DatabaseName;

        public string Server => ConfigDbServer.I.ServerConnection.ToString();

        public bool IsUsingCustomServer => ConfigDbServer.I.IsUsingCustomServer;
    }
}
