using Common;

namespace ZenreVex.Database
{
    /// <summary>
    /// The database chosen in the database dialog: its server, name and tracker type.
    /// </summary>
    public class DatabaseDialogResult
    {
        public ServerConnection ServerConnection;
        public string DatabaseName;
        public DatabaseTypes DatabaseType;
    }
}
