/*
 * Starts the WPF application, or, when the framework version check fails, only shows a window
 * asking to install it and exits. A passing check first syncs updater files from the _updates
 * folder and removes a specific backup and a leftover update archive. It then applies a saved
 * language, refuses a second instance, routes unhandled exceptions to handlers and registers
 * shared services with Workflow. Finally it loads asynchronously behind a splash screen before
 * opening the main window. The two exception handlers share the ApplicationHelper flags
 * IsUnhandledExceptionCatched and IsShuttingDown; outside shutdown, each logs, sends fatal
 * telemetry, shows a critical error dialog and shuts the application down.
 */
using Common;
using System;
using System.Collections.Generic;
using System.Windows;
using Gurock.SmartInspect;
using ZenreVex;
using ZenreVex.Common;
using System.Threading;
using System.Globalization;
using ZenreVex.Model;
using System.Threading.Tasks;
using ZenreVex.Config;
using System.Windows.Markup;
using Common.Helpers;
using System.Windows.Controls;
using System.Security.Cryptography;
using System.IO;
using System.Windows.Documents;

namespace CalsaLia
{
    /// <summary>
    /// Interaction logic for "App.xaml"
    /// </summary>
    public partial class App
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            // Below the required version none of the normal startup runs: no services, no
            // exception handlers, no base.OnStartup.
            if (DotNetVersionHelper.Is472OrHigher())
                CompleteOnStartup(e);
            else
            {
                UrlHelper.OpenUrl("https://www.google.com/search?q=.net+framework+4.7.2&cad=h", null);
                var hyperlink = new Hyperlink(new Run(".Net Framework 4.7.2"))
                {
                    NavigateUri = new Uri("https://www.google.com/search?q=.net+framework+4.7.2&cad=h")
                };
                // Clicking the link starts the default handler for the link's URI and then shuts
                // the application down.
                hyperlink.RequestNavigate += (sender, e1) =>
                {
                    System.Diagnostics.Process.Start(e1.Uri.ToString());
                    ApplicationHelper.ShutDown();
                };
                var wnd = new Window();
                wnd.Content = new TextBlock
                {
                    FontSize = 18,
                    Margin = new Thickness(20),
                }.WithInlines(
                    new Run("Please, install "),
                    hyperlink);
                wnd.SizeToContent = SizeToContent.WidthAndHeight;
                wnd.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                // ShowDialog blocks until the window closes; Shutdown then ends the process, and
                // the null-conditional skips it when Current is null.
                wnd.ShowDialog();
                Current?.Shutdown();
            }
        }

        /// <summary>
        /// вызывается при старте приложения
        /// </summary>
        private void CompleteOnStartup(StartupEventArgs e)
        {
            // File work runs before the single-instance check, so a rejected second launch still
            // performs these copies and deletions.
            CopyUpdaterFiles();
            Remove3_2_6_25();
            ApplicationHelper.DateStarted = DateTime.Now;

            base.OnStartup(e);
            LanguageHelper.OnPreviewApplicationLoading();

            // Only an explicitly stored choice changes the culture; English maps to "en-US", any
            // other value to "ru".
            if (ConfigLanguage.I.CustomLanguage.HasValue) {
                var custom = ConfigLanguage.I.CustomLanguage.Value;
                var lang = custom == Languages.English ? "en-US" : "ru";
                
                
                Thread.CurrentThread.CurrentCulture = new CultureInfo(lang);
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(lang);

                // Overriding the metadata makes every element default its Language to the chosen
                // culture, so WPF formatting follows it; this has to happen before elements are
                // created.
                FrameworkElement.LanguageProperty.OverrideMetadata(
                    typeof(FrameworkElement),
                    new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));
            }

            // Runs before handlers and services are registered, so a rejected instance exits
            // without them.
            if (ApplicationInstanceHelper.IsAnotherInstanceExisted(5000))
            {
                MessageBox.Show("Another process of \"CalsaLia.exe\" running.");
                Current.Shutdown();
                return;
            }

            // Three sources feed two handlers: dispatcher exceptions, those reported by
            // UnhandledExceptionMonitor, and unobserved task exceptions.
            Dispatcher.UnhandledException += DispatcherOnUnhandledException;
            UnhandledExceptionMonitor.UnhandledException += OnUnhandledExceptionInTask;
            TaskScheduler.UnobservedTaskException += OnUnobserveredTaskException;

            Workflow.RegisterInstance(Current.Dispatcher);
            Workflow.RegisterInstance<IMessageDialogService>(new MessageDialogService());

            // Регистрация сервиса GCNotifier
            Workflow.RegisterInstance(new GCNotifier(new GCLogger(), 50));

            // Explicit mode keeps the application alive between closing the splash and opening the
            // main window, so every exit path must call Shutdown or ApplicationHelper.ShutDown.
            Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;

            LoadAsync();
        }

        /// <summary>
        /// Forwards the event's AggregateException to the background handler.
        /// </summary>
        private void OnUnobserveredTaskException(object sender, UnobservedTaskExceptionEventArgs e) => OnUnhandledExceptionInTask(e.Exception);
            

        /// <summary>
        /// Sets the shared flag but, unlike the dispatcher handler, does not return early when it
        /// is already set, so each background exception is handled.
        /// </summary>
        private void OnUnhandledExceptionInTask(Exception ex)
        {
            ApplicationHelper.IsUnhandledExceptionCatched = true;

            // During shutdown the exception is only logged: no telemetry, no dialog.
            if (ApplicationHelper.IsShuttingDown)
            {
                LogSessions.Main.LogException("Unhanlded exception while shutting down in a background thread", ex);
                return;
            }

            LogSessions.Main.LogException("Unhandled exception in background thread", ex, Level.Fatal);

            Telemetry.Main.TrackException(ex, new Dictionary<string, string>
            {
                {"Is Fatal", "true"},
            }, null);

            Telemetry.Main.Flush();

            // The dialog is shown through InvokeIfNotSTA at Send priority, and the returned task,
            // if any, is waited on, so shutdown follows the dialog's closing.
            DispatcherHelper.InvokeIfNotSTA(() =>
            {
                var dialogWindow = new CriticalErrorDialogWindow
                {
                    DataContext = new CriticalErrorDialogViewModel(ex),
                    Topmost = true
                };

                dialogWindow.ShowDialog();
            }, System.Windows.Threading.DispatcherPriority.Send)?.Wait();

            ApplicationHelper.ShutDown();
        }

        private void Remove3_2_6_25() {

            var backupPath = Path.Combine(Environment.CurrentDirectory, "_backup/calsalia/calsalia.exe");
            if (File.Exists(backupPath)) {
                var currentVersion = FileSystem.GetFileVersion(backupPath);
                var versionToCompare = new Version(3, 2, 6, 25);

                if (currentVersion == versionToCompare) {
                    DirectoryHelper.ClearDirectory(Path.Combine(Environment.CurrentDirectory, "_backup"));
                }
            }

            FileHelper.RemoveIfExists(Path.Combine(Environment.CurrentDirectory, "update.zip"));
        }

        /// <summary>
        /// Each of the two files is copied to the working directory only when the destination is
        /// missing or its content hash differs; overwrite is allowed.
        /// </summary>
        private void CopyUpdaterFiles() {

            var updaterDllPath = Path.Combine(Environment.CurrentDirectory, "_updates/uptoyou.client.wpf.dll");
            var destinationUpdaterDllPath = Path.Combine(Environment.CurrentDirectory, "uptoyou.client.wpf.dll");
            var localUpdaterExePath = Path.Combine(Environment.CurrentDirectory, "_updates/uptoyou.client.Runner.exe");
            var destinationUpdaterExePath = Path.Combine(Environment.CurrentDirectory, "uptoyou.client.Runner.exe");

            if (File.Exists(localUpdaterExePath)) {
                if (!File.Exists(destinationUpdaterExePath) || GetFileHash(localUpdaterExePath) != GetFileHash(destinationUpdaterExePath)) {
                    File.Copy(localUpdaterExePath, destinationUpdaterExePath, true);
                    LogSessions.Main.LogMessage($"Copied {localUpdaterExePath} to {destinationUpdaterExePath}");
                }
            }

            if (File.Exists(updaterDllPath)) {
                if (!File.Exists(destinationUpdaterDllPath) || GetFileHash(updaterDllPath) != GetFileHash(destinationUpdaterDllPath)) {
                    File.Copy(updaterDllPath, destinationUpdaterDllPath, true);
                    LogSessions.Main.LogMessage($"Copied {updaterDllPath} to {destinationUpdaterDllPath}");
                }
            }
        }

        /// <summary>
        /// Returns the MD5 digest as lowercase hex without dashes, e.g. "0A-1B" becomes "0a1b"; the
        /// caller only compares these strings for equality.
        /// </summary>
        private string GetFileHash(string file) {
            using (var md5 = MD5.Create()) {
                using (var stream = File.OpenRead(file)) {
                    return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLowerInvariant();
                }
            }
        }

        /// <summary>
        /// Once either handler has set the flag, later dispatcher exceptions return without being
        /// marked handled.
        /// </summary>
        private void DispatcherOnUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            var ex = e.Exception;
            //Чтобы избежать повторного попадания в этот обработчик
            if (ApplicationHelper.IsUnhandledExceptionCatched)
                return;

            ApplicationHelper.IsUnhandledExceptionCatched = true;

            if (ApplicationHelper.IsShuttingDown)
            {
                LogSessions.Main.LogException("Unhanlded exception while shutting down in the main thread", ex);
                e.Handled = true;
                return;
            }

            LogSessions.Main.LogException("Unhandled exception in main thread", ex, Level.Fatal);

            Telemetry.Main.TrackException(ex, new Dictionary<string, string>
            {
                {"Is Fatal", "true"},
            }, null);

            Telemetry.Main.Flush();

            // Marking the exception handled stops WPF from ending the process on its own, leaving
            // the exit to ApplicationHelper.ShutDown after the dialog closes.
            e.Handled = true;
            var dialogWindow = new CriticalErrorDialogWindow
            {
                DataContext = new CriticalErrorDialogViewModel(ex),
                Topmost = true
            };

            dialogWindow.ShowDialog();
            ApplicationHelper.ShutDown();
        }

        /// <summary>
        /// Being async void, exceptions thrown after an await surface on the dispatcher and reach
        /// DispatcherOnUnhandledException.
        /// </summary>
        private async void LoadAsync()
        {
            Telemetry.TrackEvent(TeleEvents.ApplicationStarted);

            // Flush runs on a pool thread so the UI thread is not blocked before the splash
            // appears.
            await Task.Run(() =>
            {
                Telemetry.Main.Flush();
            });
            // The splash is shown before LoadProtoMetadata so it stays visible while metadata
            // loads.
            var splashWndViewModel = new SplashScreenViewModel();
            var splashWnd = new SplashScreen { DataContext = splashWndViewModel };
            splashWnd.Show();

            //Изначально были в App.OnStartup, переехали сюда чтобы была видна заставка, пока происходит загрузка
            ModelModule.LoadProtoMetadata();

            var loadingResult = await Loader.LoadAsync(splashWndViewModel);

            // On failure the splash is left open and the application shuts down instead of showing
            // the main window.
            if (loadingResult)
            {
                splashWnd.Close();
                var mainWindow = new MainWindow {DataContext = new MainWindowViewModel()};
                mainWindow.Show();
            }
            else
                ApplicationHelper.ShutDown();
        }
    }
}
