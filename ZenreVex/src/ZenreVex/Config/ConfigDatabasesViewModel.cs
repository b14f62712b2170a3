using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;

namespace ZenreVex.Config
{
    /// <summary>
    /// The Databases page: lists the program's databases on the chosen server (bundled or custom)
    /// and switches to another database or server. The switch is done by SwitchDatabase.exe, which
    /// waits for this program to close, stores the new server settings and starts it again.
    /// </summary>
    public class ConfigDatabasesViewModel : ObservableObject
    {
        private List<string> databases = new List<string>();
        private string selectedDatabase;
        private bool isUsingCustomServer;
        private ServerConnection customServerConnection;

        public ConfigDatabasesViewModel()
        {
            ConfigDbServer current = ConfigDbServer.I;
            selectedDatabase = current.DatabaseName;
            isUsingCustomServer = current.IsUsingCustomServer;
            customServerConnection = current.Clone().CustomServerConnection;
            SwitchCommand = new RelayCommand(Switch);
        }

        public List<string> Databases { get => databases; set { databases = value; RaisePropertyChanged(nameof(Databases)); } }

        public string SelectedDatabase { get => selectedDatabase; set { selectedDatabase = value; RaisePropertyChanged(nameof(SelectedDatabase)); } }

        public bool IsUsingCustomServer { get => isUsingCustomServer; set { isUsingCustomServer = value; RaisePropertyChanged(nameof(IsUsingCustomServer)); } }

        public ServerConnection CustomServerConnection { get => customServerConnection; set { customServerConnection = value; RaisePropertyChanged(nameof(CustomServerConnection)); } }

        public ICommand SwitchCommand { get; }

        /// <summary>
        /// Reads the list of the program's databases from the chosen server off the UI thread.
        /// </summary>
        public async Task Load()
        {
            ConfigDbServer config = GetNewConfig();
            Databases = await Task.Run(() => DatabaseService.GetH2NDatabases(config.ServerConnection).ToList());
        }

        private ConfigDbServer GetNewConfig()
        {
            ConfigDbServer config = ConfigDbServer.I.Clone();
            config.IsUsingCustomServer = IsUsingCustomServer;
            config.CustomServerConnection = CustomServerConnection;
            config.DatabaseName = SelectedDatabase;
            return config;
        }

        /// <summary>
        /// Does nothing while the chosen server and database are the ones in use.
        /// </summary>
        private void Switch()
        {
            ConfigDbServer current = ConfigDbServer.I;
            ConfigDbServer newConfig = GetNewConfig();
            if (string.IsNullOrEmpty(newConfig.DatabaseName) || newConfig.DatabaseName == current.DatabaseName && newConfig.ServerConnection.Equals(current.ServerConnection))
                return;

            LogSessions.Config.LogMessage($"Switching to database {newConfig.DatabaseName} on {newConfig.ServerConnection}");
            Process.Start("SwitchDatabase.exe", ProtoHelper.SerializeToString(newConfig));
            ApplicationHelper.ShutDown();
        }
    }
}
