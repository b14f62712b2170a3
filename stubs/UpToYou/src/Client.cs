// Stand-in for the UpToYou updater client library (the vendor's own, not served by any registry):
// updates are listed in updates.json on a files host and installed into the application folder.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UpToYou.Core;

namespace UpToYou.Client
{
    public interface IFilesHostClient
    {
        /// <summary>The file's bytes, or null when the host doesn't have it.</summary>
        byte[] DownloadFile(string path);
    }

    /// <summary>Downloads files over HTTP from a base URL.</summary>
    public class DownloadFileHostClient : IFilesHostClient
    {
        private readonly string baseUrl;

        public DownloadFileHostClient(string baseUrl)
        {
            this.baseUrl = baseUrl.TrimEnd('/');
        }

        public byte[] DownloadFile(string path)
        {
            try
            {
                using (var client = new WebClient())
                    return client.DownloadData(baseUrl + "/" + path.Replace('\\', '/').TrimStart('/'));
            }
            catch (WebException ex) when ((ex.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.NotFound)
            {
                return null;
            }
        }
    }

    public class PackageHostClientContext
    {
        public IFilesHostClient FilesHost { get; }
        public IUpdaterLogger Logger { get; }
        public ProgressContext Progress { get; }

        public PackageHostClientContext(IFilesHostClient filesHost, IUpdaterLogger logger, ProgressContext progress)
        {
            FilesHost = filesHost;
            Logger = logger;
            Progress = progress;
        }
    }

    /// <summary>
    /// The updates the files host offers this client: those the filter keeps and whose rollout
    /// includes the client's ring percentage.
    /// </summary>
    public class ApplicationUpdateContext
    {
        public const string ManifestFile = "updates.json";

        public IFilesHostClient FilesHost { get; private set; }
        public IApplicationShutDown ShutDown { get; private set; }
        public IUpdaterLogger Logger { get; private set; }
        public string ApplicationDirectory { get; private set; }
        public List<Update> AllUpdates { get; private set; }
        public IEnumerable<Update> NewUpdates => AllUpdates.Where(u => !u.IsInstalled(this));

        public event Action<string> PackageInstallCompleted = name => { };

        public static ApplicationUpdateContext Create(IFilesHostClient filesHost, IApplicationShutDown shutDown,
            IUpdateRingPolicy ringPolicy, IUpdaterLogger logger = null, Func<Update, bool> updateFilter = null)
        {
            var ctx = new ApplicationUpdateContext
            {
                FilesHost = filesHost,
                ShutDown = shutDown,
                Logger = logger,
                ApplicationDirectory = Environment.CurrentDirectory,
                AllUpdates = new List<Update>()
            };

            byte[] manifest = null;
            try
            {
                manifest = filesHost.DownloadFile(ManifestFile);
            }
            catch (Exception ex)
            {
                logger?.LogException(UpdaterLogLevels.Warning, "Can't download the updates manifest", ex);
            }

            if (manifest == null)
            {
                logger?.Log(UpdaterLogLevels.Information, "The files host has no updates");
                return ctx;
            }

            var updates = JsonConvert.DeserializeObject<UpdatesManifest>(System.Text.Encoding.UTF8.GetString(manifest))?.Updates
                          ?? new List<Update>();
            ctx.AllUpdates = updates
                .Where(u => updateFilter == null || updateFilter(u))
                .Where(u => u.UpdatePolicy.RolloutPercentage >= 100 || ringPolicy.GetPercentage() < u.UpdatePolicy.RolloutPercentage)
                .ToList();
            logger?.Log(UpdaterLogLevels.Information, $"{ctx.AllUpdates.Count} updates offered");
            return ctx;
        }

        internal void OnPackageInstallCompleted(string packageName) => PackageInstallCompleted(packageName);
    }

    public static class ApplicationContextEx
    {
        public static IEnumerable<Update> FindRequiredStartupUpdates(this ApplicationUpdateContext ctx) =>
            ctx.NewUpdates.Where(u => u.UpdatePolicy.IsRequired).ToList();

        public static IEnumerable<Update> FindAutoStartupUpdates(this ApplicationUpdateContext ctx) =>
            ctx.NewUpdates.Where(u => !u.UpdatePolicy.IsRequired && u.UpdatePolicy.IsAuto).ToList();

        /// <summary>
        /// Installed when the version file exists with at least the update's version.
        /// </summary>
        public static bool IsInstalled(this Update update, ApplicationUpdateContext ctx)
        {
            string path = Path.Combine(ctx.ApplicationDirectory, update.PackageMetadata.VersionProviderFile.Path.Value);
            if (!File.Exists(path))
                return false;
            string fileVersion = FileVersionInfo.GetVersionInfo(path).FileVersion;
            return Version.TryParse(fileVersion, out var installed) && Version.TryParse(update.Version, out var offered)
                   && installed >= offered;
        }

        /// <summary>
        /// Downloads every file of the update and puts it in place. A file that can't be replaced
        /// now (the running program's own) is queued in the updates folder for the runner.
        /// </summary>
        public static InstallUpdateResult DownloadAndInstall(this Update update, ApplicationUpdateContext ctx,
            ProgressContext progress = null)
        {
            bool queued = false;
            for (int i = 0; i < update.Files.Count; i++)
            {
                var file = update.Files[i];
                byte[] data = ctx.FilesHost.DownloadFile(file.HostPath ?? file.Path)
                              ?? throw new InvalidOperationException($"The files host has no {file.HostPath ?? file.Path}");
                string target = Path.Combine(ctx.ApplicationDirectory, file.Path);
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    File.WriteAllBytes(target, data);
                }
                catch (IOException)
                {
                    string queuedFile = Path.Combine(Runner.QueueDirectory(ctx.ApplicationDirectory), file.Path);
                    Directory.CreateDirectory(Path.GetDirectoryName(queuedFile));
                    File.WriteAllBytes(queuedFile, data);
                    queued = true;
                }

                if (progress != null)
                    progress.Progress = (i + 1.0) / update.Files.Count;
            }

            ctx.Logger?.Log(UpdaterLogLevels.Information, $"{update} {(queued ? "queued for the runner" : "installed")}");
            if (!queued)
                ctx.OnPackageInstallCompleted(update.PackageMetadata.Name);

            return new InstallUpdateResult { IsCompleted = !queued, IsRunnerExecutionRequired = queued };
        }

        public static Task<InstallUpdateResult> DownloadAndInstallAsync(this Update update, ApplicationUpdateContext ctx,
            ProgressContext progress = null) =>
            Task.Run(() => update.DownloadAndInstall(ctx, progress));
    }

    /// <summary>Whether files wait in the updates folder for the runner, which deletes the queue folder.</summary>
    public static class CheckForUpdatesModule
    {
        public static bool IsUpdateRunnerQueued() =>
            Directory.Exists(Runner.QueueDirectory(Environment.CurrentDirectory));
    }

    /// <summary>
    /// Starts the runner (stubs/UpToYou.Runner), which waits for the program to exit, moves the queued
    /// files into place, clears the queue and starts the program again.
    /// </summary>
    public static class Runner
    {
        public const string RunnerExe = "uptoyou.client.Runner.exe";

        /// <summary>The queued files, at the same paths as in the application folder.</summary>
        internal static string QueueDirectory(string applicationDirectory)
        {
            return Path.Combine(applicationDirectory, "_updates", "queue");
        }

        public static void RunUpdater()
        {
            string directory = Environment.CurrentDirectory;
            Process.Start(new ProcessStartInfo(Path.Combine(directory, "_updates", RunnerExe))
            {
                Arguments = $"\"{QueueDirectory(directory)}\" \"{directory}\" {Process.GetCurrentProcess().Id}",
                WorkingDirectory = directory,
                UseShellExecute = false
            });
        }
    }
}
