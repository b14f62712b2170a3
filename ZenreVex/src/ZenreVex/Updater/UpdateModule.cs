/*
 * Checks for and installs application updates at startup through the UpToYou client. The download
 * host is chosen once, on first use of the class, from FilesHostUrl plus an optional update ring
 * read from a marker file in the working directory. CheckStartupUpdate builds an
 * ApplicationUpdateContext and keeps it in a static field. It then installs each required update,
 * followed by each auto update whose package is enabled in ConfigUpdates, and after every install
 * AfterInstall may launch the updater runner and shut the application down. FilterUpdate limits
 * updates to the process architecture, and UpdaterLogger sends updater messages to the Update log
 * session.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Gurock.SmartInspect;
using UpToYou.Client;
using UpToYou.Core;
using ZenreVex.Common;
using System.IO;

namespace ZenreVex.Updater
{
    public static class UpdateModule
    {
        /// <summary>
        /// A static initializer, so the ring is read only once for the host: a ring of "beta" gives
        /// FilesHostUrl + "-beta". Changing the marker file later does not change this host.
        /// </summary>
        public static IFilesHostClient FilesHost = UpdateRing is null
            ? new DownloadFileHostClient(ConfigUpdates.Instance.FilesHostUrl)
            : new DownloadFileHostClient(ConfigUpdates.Instance.FilesHostUrl + "-" + UpdateRing);
        /// <summary>
        /// Evaluated on every access by scanning the working directory for files named
        /// updatering.*. It returns the text after the last dot of the first match, so
        /// updatering.beta gives "beta", and it returns null when no such file exists.
        /// </summary>
        public static string UpdateRing => Directory.GetFiles(Environment.CurrentDirectory, "updatering.*", SearchOption.TopDirectoryOnly).Select(h => h.Substring(h.LastIndexOf('.') + 1)).FirstOrDefault();
        public static ApplicationUpdateContext ApplicationUpdateContext;
        
        /// <summary>
        /// Runs the whole check on a thread pool thread, and any exception surfaces through the
        /// returned task.
        /// </summary>
        public static Task<ApplicationUpdateContext> CheckStartupUpdateAsync(ICheckStartupUpdatesObserver observer = null)
        {
            return Task.Run(() => CheckStartupUpdate(observer));
        }
        
        public static ApplicationUpdateContext CheckStartupUpdate(ICheckStartupUpdatesObserver observer = null)
        {
            if (UpdateRing != null)
            {
                LogSessions.Main.LogWarning($"Update ring {UpdateRing.ToUpper()}");
            }

            var filesHost = new PackageHostClientContext(FilesHost, _updaterLogger, null);

            var context = ApplicationUpdateContext.Create(
                FilesHost,
                new AppShutDownHandler(),
                new UpdateRingPolicy(),
                logger: new UpdaterLogger(),
                updateFilter: FilterUpdate);

            // Stored before the update search starts, so the static field is set even if a later
            // step throws.
            ApplicationUpdateContext = context;
            
            var requiredUpdates = context.FindRequiredStartupUpdates().ToList();
            LogSessions.Main.LogMessage($"Found {requiredUpdates.Count} required updates");
            foreach (var requiredUpdate in requiredUpdates)
            {
                observer?.OnRequiredUpdate(requiredUpdate);
                // The observer is notified before the download starts, and AfterInstall runs only
                // after DownloadAndInstall returns.
                requiredUpdate.DownloadAndInstall(context).AfterInstall();
            }

            var autoUpdates = context.FindAutoStartupUpdates().ToList();
            LogSessions.Main.LogMessage($"Found {autoUpdates.Count} auto updates");
            if (autoUpdates.Count > 0)
            {
                foreach (var autoUpdate in autoUpdates)
                {
                    // An auto update is installed only when it is enabled for its package name. A
                    // disabled one is skipped without notifying the observer.
                    if (ConfigUpdates.IsAutoUpdateEnabled(autoUpdate.PackageMetadata.Name))
                    {
                        observer?.OnAutoUpdate(autoUpdate);
                        autoUpdate.DownloadAndInstall(context).AfterInstall();
                    }
                }
            }

            return context;
        }

        /// <summary>
        /// Both lines test the same flag, so when the runner is needed the updater is started first
        /// and the application is shut down after it, in that order.
        /// </summary>
        static void AfterInstall(this InstallUpdateResult installUpdateResult)
        {
            if (installUpdateResult.IsRunnerExecutionRequired) Runner.RunUpdater();
            if (installUpdateResult.IsRunnerExecutionRequired) ApplicationHelper.ShutDown();
        }

        /// <summary>
        /// An Architecture property on the update takes precedence over the one on its package
        /// metadata. IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one, so an x64 update
        /// is kept only in a 64-bit process. Any other value, such as arm64, is rejected, and an
        /// update without the property passes this filter.
        /// </summary>
        static bool FilterUpdate(this Update update)
        {
            var architecture = update.FindCustomProperty("Architecture") ??
                               update.PackageMetadata.FindCustomProperty("Architecture");
            if(architecture is not null)
            {
                if(architecture == "x86" && IntPtr.Size == 4)
                    return true;
                return architecture == "x64" && IntPtr.Size == 8;
            }
            return true;
        }

        private static readonly UpdaterLogger _updaterLogger = new UpdaterLogger();

        private class AppShutDownHandler : IApplicationShutDown
        {
            public void ShutDown()
            {
                ApplicationHelper.ShutDown();
            }
        }

        private class UpdaterLogger : IUpdaterLogger
        {
            public void Log(UpdaterLogLevels level, string msg)
            {
                switch (level)
                {
                    case UpdaterLogLevels.Debug:
                        LogSessions.Update.LogDebug(msg);
                        break;

                    case UpdaterLogLevels.Information:
                        LogSessions.Update.LogMessage(msg);
                        break;

                    case UpdaterLogLevels.Warning:
                        LogSessions.Update.LogWarning(msg);
                        break;

                    case UpdaterLogLevels.Error:
                        LogSessions.Update.LogError(msg);
                        break;

                    case UpdaterLogLevels.Fatal:
                        LogSessions.Update.LogFatal(msg);
                        break;
                }
            }

            public void LogException(UpdaterLogLevels level, string msg, Exception ex)
            {
                var level1 = ToUpdateLevel(level);
                LogSessions.Update.LogException(msg, ex, level1);
            }

            public void LogObject(UpdaterLogLevels level, string name, object obj)
            {
                var updateLevel = ToUpdateLevel(level);
                LogSessions.Update.LogObject(updateLevel, name, obj);
            }

            /// <summary>
            /// Maps updater levels to SmartInspect levels, with Trace becoming Verbose; any value
            /// not listed throws ArgumentException.
            /// </summary>
            static Level ToUpdateLevel(UpdaterLogLevels updateLevel)
            {
                switch (updateLevel)
                {
                    case UpdaterLogLevels.Debug:
                        return Level.Debug;

                    case UpdaterLogLevels.Trace:
                        return Level.Verbose;

                    case UpdaterLogLevels.Information:
                        return Level.Message;

                    case UpdaterLogLevels.Error:
                        return Level.Error;

                    case UpdaterLogLevels.Warning:
                        return Level.Warning;

                    case UpdaterLogLevels.Fatal:
                        return Level.Fatal;
                }

                throw new ArgumentException(nameof(updateLevel));
            }
        }
    }
}
