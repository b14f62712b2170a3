using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;

namespace ZenreVex.Database
{
    /// <summary>
    /// Lets the user pick a database on a server: the databases of the allowed tracker types that
    /// pass the filter are listed; with allowCreateDatabse a new database of the program's own
    /// type can be created under a typed name. Cancel gives null.
    /// </summary>
    public class DatabaseDialogServiceService : IDatabaseDialogService
    {
        public DatabaseDialogResult ShowDialog(ServerConnection initialServerConnection, DatabaseTypes allowedDatabaseTypes, string initialDatabase, bool isStartupDialog, bool allowCreateDatabse, IDatabaseFilter iDatabaseFilter = null)
        {
            var server = initialServerConnection ?? ConfigDbServer.I.ServerConnection;
            var databases = GetDatabases(server, allowedDatabaseTypes, iDatabaseFilter);

            DatabaseDialogResult result = null;
            var list = new ListBox { Height = 200, DisplayMemberPath = nameof(DatabaseDialogResult.DatabaseName), ItemsSource = databases };
            list.SelectedItem = databases.FirstOrDefault(d => d.DatabaseName == initialDatabase);

            var window = new Window
            {
                Title = server.ToString(),
                Width = 360,
                SizeToContent = SizeToContent.Height,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = isStartupDialog ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner
            };

            var ok = new Button { Content = "OK", IsDefault = true, Width = 80, Margin = new Thickness(4) };
            ok.Click += (s, e) =>
            {
                result = list.SelectedItem as DatabaseDialogResult;
                if (result != null)
                    window.DialogResult = true;
            };
            var cancel = new Button { Content = "Cancel", IsCancel = true, Width = 80, Margin = new Thickness(4) };

            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);

            var panel = new StackPanel { Margin = new Thickness(8) };
            panel.Children.Add(list);

            if (allowCreateDatabse)
            {
                var name = new TextBox { Margin = new Thickness(0, 8, 0, 0) };
                var create = new Button { Content = "Create", Width = 80, Margin = new Thickness(4), HorizontalAlignment = HorizontalAlignment.Right };
                create.Click += (s, e) =>
                {
                    var databaseName = name.Text.Trim();
                    if (databaseName.Length == 0)
                        return;

                    DatabaseLoader.CreateDatabaseIfNotExists(databaseName, server, null).Wait();
                    result = new DatabaseDialogResult { ServerConnection = server, DatabaseName = databaseName, DatabaseType = DatabaseTypes.H2N3 };
                    window.DialogResult = true;
                };
                panel.Children.Add(name);
                panel.Children.Add(create);
            }

            panel.Children.Add(buttons);
            window.Content = panel;

            return window.ShowDialog() == true ? result : null;
        }

        /// <summary>
        /// The databases of the server whose type is one of the allowed ones, each with the first
        /// allowed type it matches.
        /// </summary>
        private static List<DatabaseDialogResult> GetDatabases(ServerConnection server, DatabaseTypes allowedDatabaseTypes, IDatabaseFilter filter)
        {
            var types = Enum.GetValues(typeof(DatabaseTypes)).Cast<DatabaseTypes>().Where(t => allowedDatabaseTypes.HasFlag(t)).ToList();
            var result = new List<DatabaseDialogResult>();

            foreach (var databaseName in PgDatabaseHelper.GetAllDatabases(server))
            {
                if (filter != null && !filter.HitsFilter(server, databaseName))
                    continue;

                try
                {
                    using (var conn = server.Open(databaseName))
                    {
                        foreach (var type in types)
                        {
                            if (SideTrackersHelper.GetSideTrackerService(type, databaseName, server).VerifyDatabaseType(conn))
                            {
                                result.Add(new DatabaseDialogResult { ServerConnection = server, DatabaseName = databaseName, DatabaseType = type });
                                break;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    LogSessions.Database.LogExceptionUnique("Can't check database " + databaseName, e);
                }
            }

            return result;
        }
    }
}
