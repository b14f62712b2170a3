/*
 * Imports hand histories automatically, first in one pass when started and then on an ongoing
 * basis. The starting pass covers either the configured folders or a side tracker database. Start
 * waits for player data to load, then scans the folders and warns when the hand files there total
 * more than 10,000,000 bytes. It imports the existing files in sorted order, publishes the count,
 * and then sets up either a queued folder watcher with folder-creation and archive timers, or the
 * side tracker polling timer. Start, Stop, the file-change handler and every timer handler except
 * the save timer take one shared lock. Application load and the end of a manual import start the
 * worker, closing and the start of a manual import stop it, and a config change restarts it.
 */
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.Import.AutoImport;
using ZenreVex.Import.Providers.HandsFromFiles;
using ZenreVex.ParseAndProcess.Helpers;
using Microsoft.ApplicationInsights;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using static Common.Workflow;
using ApplicationClosing = Common.CompositeEvents.ApplicationClosing;
using SingletonChanged = Common.CompositeEvents.SingletonChanged<ZenreVex.Config.ConfigAutoImport>;

namespace ZenreVex.Import
{
    /// <summary>
    /// The timers are created once in the constructor, and Start decides which of them run for the
    /// current mode.
    /// </summary>
    public sealed class AutoImportWorker : Worker, IDisposable
    {
        /// <summary>
        /// Polls the side tracker database. It only runs when side tracker import is enabled with
        /// both its database name and service set, and it replaces the folder watcher in that mode.
        /// </summary>
        private readonly Timer _checkHands;
        /// <summary>
        /// In folder mode, imports and archives files old enough to archive, on the configured
        /// archive interval.
        /// </summary>
        private readonly Timer _archiveHandsTimer;
        /// <summary>
        /// Runs in both modes and flushes pending stats and tournament info.
        /// </summary>
        private readonly Timer _savePlayersTimer;
        /// <summary>
        /// Picks up configured folders that did not exist when the watcher was built. Its interval
        /// is configured in seconds, e.g. 30 becomes 30000 ms.
        /// </summary>
        private readonly Timer _checkFolderCreationTimer;
        private readonly AutoImportHelper _autoImportHelper = new AutoImportHelper();
        /// <summary>
        /// Restart calls Stop and Start while holding this lock, which works because a C# lock can
        /// be re-entered by the thread that holds it.
        /// </summary>
        private readonly object _sync = new object();
        /// <summary>
        /// Stays null until the first folder-mode Start, is rebuilt on each such Start and is
        /// disposed by Stop.
        /// </summary>
        private FilesWatcherQueued _watcher;
        /// <summary>
        /// Static, so the flag is shared by all instances and other classes can read it through the
        /// static IsStarted.
        /// </summary>
        static private bool _isStarted;
        private bool _isDisposed;

        /// <summary>
        /// Timer intervals are read from config only here, so a restart triggered by a config
        /// change does not alter them.
        /// </summary>
        public AutoImportWorker() : base()
        {
            _checkHands = new Timer(ConfigAutoImport.I.MonitorNewHandsIntervalMs);
            _checkHands.Elapsed += OnCheckHandsEllapsed;

            _archiveHandsTimer = new Timer(ConfigAutoImport.I.ArchiveHandsIntervalMs);
            _archiveHandsTimer.Elapsed += OnArchiveHandsTimerEllapsed;

            _savePlayersTimer = new Timer(ConfigAutoImport.I.SavePlayersIntervalMs);
            _savePlayersTimer.Elapsed += OnSavePlayersTimerEllapsed;

            _checkFolderCreationTimer = new Timer(ConfigAutoImport.I.DirectoryCreationMonitorIntervalSec * 1000);
            _checkFolderCreationTimer.Elapsed += OnCheckFolderCreationTimerTick;

            EventAggregator.GetEvent<ApplicationLoaded>().Subscribe(OnApplicationLoaded);
            EventAggregator.GetEvent<ApplicationClosing>().Subscribe(OnApplicationClosing);
            EventAggregator.GetEvent<ManualImportStarted>().Subscribe(OnManualImportStarted);
            EventAggregator.GetEvent<ManualImportStopped>().Subscribe(OnManualImportStopped);
            EventAggregator.GetEvent<SingletonChanged>().Subscribe(OnConfigAutoImportChanged);

            // Tags telemetry with the side tracker in use; the config change handler repeats this.
            if (ConfigAutoImport.I.EnableImportFromSideTracker && ConfigAutoImport.I.SideTrackerService.Value != null)
            {
                Telemetry.SetContextProperty(TeleProperties.SideTrackerDatabase,
                    SideTrackersHelper.GetSideTracker(ConfigAutoImport.I.SideTrackerService.Value));
            }
        }

        /// <summary>
        /// True only from the end of a completed Start until the next Stop.
        /// </summary>
        public static bool IsStarted
        {
            get { return _isStarted; }
            private set { _isStarted = value; }
        }

        /// <summary>
        /// Throws on an STA thread. The body then blocks while players load and every existing file
        /// is imported.
        /// </summary>
        public override void Start()
        {
            lock (_sync)
            {
                LogSessions.AutoImport.EnterMethod("AutoImportWorker.Start");

                // Cleared first, so a Start that throws partway leaves the flag false.
                IsStarted = false;

                if (ThreadHelper.IsSTAThread())
                    throw new InvalidOperationException("Can't start autoimport in STA thread");

                LogSessions.AutoImport.LogMessage("Auto Import started");

                LogSessions.AutoImport.LogString("ConfigAutoImport", JsonHelper.Serialize(ConfigAutoImport.I));

                // load players on the background thread
                Workflow.Get<PlayersBaseStatsRepository>().WaitLoadingPlayers();

                // we need players repository to be loaded before all hands import
                Workflow.Get<PlayersRepository>().WaitUntilLoaded();

                //  load files at start counting number of files and such so we can show warning
                bool showCutOffFreshHandsFilterMessage = false;
                // The size scan only happens when side tracker import is off.
                if (!ConfigAutoImport.I.EnableImportFromSideTracker)
                {
                    try
                    {
                        // Collects, recursively from existing folders, every file with a hand
                        // history extension that does not hold temp data.
                        var freshFilesToAutoimport = ConfigAutoImport.I.AutoImportFolders
                            .Where(Directory.Exists)
                            .SelectMany(entry => Directory.GetFiles(entry, "*", SearchOption.AllDirectories))
                            .Where(file => HandHistoryFilesHelper.HasHandHistoryFileExtension(file) &&
                                           !AutoImportHelper.IsFileContainsTempData(file))
                            .Select(file => new FileInfo(file))
                            .ToList();

                        var count = freshFilesToAutoimport.Count;
                        var fileSize = freshFilesToAutoimport.Sum(f => f.Length);

                        // The threshold is 10,000,000 bytes. For example, 25,000,000 bytes in
                        // total is reported as 25 in the message, because the byte count is
                        // divided by 1,000,000.
                        if (fileSize > 10000000)
                        {
                            LogSessions.AutoImport.LogWarning(
                                $"Too many files in auto import folders. Files count = {count} and size = {fileSize / 1000000.0}");
                            // Language 0 selects the English text and any other value the
                            // alternate text. Only folders that exist and are not empty are
                            // listed.
                            DispatcherHelper.InvokeIfNotSTA(() =>
                            {
                                MessageBox.Show(ConfigLanguage.Instance.Language == 0
                                    ? $"Too many files ({count} files, {fileSize / 1000000.0} mb) in auto import folders. \nPlease clear the following folders: \n{ConfigAutoImport.I.AutoImportFolders.Where(folder => !DirectoryHelper.NotExistOrEmpty(folder)).AggregateToStr("\n")}"
                                    : $"Слишком много файлов ({count} файлов, , {fileSize / 1000000.0} мб) в папках авто импорта. \nПожалуйста, очистите следующие папки: \n{ConfigAutoImport.I.AutoImportFolders.Where(folder => !DirectoryHelper.NotExistOrEmpty(folder)).AggregateToStr("\n")}");
                            });
                            // Once set, only fresh files are imported, per-file logging is
                            // suppressed, imported files may be archived and Arhive runs after the
                            // loop. If access is denied during the scan, the flag stays false and
                            // every file is imported.
                            showCutOffFreshHandsFilterMessage = true;
                        }
                    }
                    catch (UnauthorizedAccessException)
                    {
                        // suppress unauthorized access error
                    }
                }


                int importedFreshHandsCount = 0;
                // Folder mode applies when side tracker import is off or when either of its
                // settings is missing.
                if (!ConfigAutoImport.I.EnableImportFromSideTracker ||
                    ConfigAutoImport.I.SideDatabaseName == null ||
                    ConfigAutoImport.I.SideTrackerService?.Value == null)
                {
                    // With the flag set, the helper picks files for a period of
                    // FreshHandsPeriodMin minutes, e.g. 60 gives one hour. Otherwise every hand
                    // file without temp data is taken. Both sets are ordered by
                    // AutoImportFilesSorter.
                    foreach (string file in (showCutOffFreshHandsFilterMessage
                                 ? _autoImportHelper.GetFreshFilesToAutoImport(
                                     TimeSpan.FromMinutes(ConfigAutoImport.I.FreshHandsPeriodMin))
                                 : ConfigAutoImport.I.AutoImportFolders
                                     .SelectMany<string, string>(HandsFromFilesProvider.GetHhFilesExcludingTempData))
                             .OrderBy(u => u, new AutoImportFilesSorter()))
                    {
                        try
                        {
                            // The stream stays open while the file is imported by path and is then
                            // handed to ArchiveFile. The share mode shows whether the file had to
                            // be opened alongside a writer.
                            FileStream stream = OpenFileForUse(file, out var fileShareMode);

                            using (stream)
                            {
                                // Whether a file is a tournament summary is decided from its name
                                // alone.
                                if (TournamentSummaryParseHelper.IsTournamentSummary(FileHelper.GetJustFileName(file)))
                                {
                                    var parseData = _autoImportHelper.ImportTournamentSummary(file);

                                    if (parseData != null && !showCutOffFreshHandsFilterMessage)
                                    {
                                        LogSessions.AutoImport.LogMessage(
                                            $"Tournament #{parseData.TournamentId} auto imported from file {file}");
                                    }
                                }
                                else
                                {
                                    var importedCount = _autoImportHelper.ImportNewHands(_autoImportHelper.GetHandsToImportFromFile(file));

                                    if (!showCutOffFreshHandsFilterMessage)
                                    {
                                        LogSessions.AutoImport.LogMessage($"{importedCount} hands auto imported from {file}");
                                    }

                                    importedFreshHandsCount += importedCount;
                                }

                                // All three conditions must hold. The non-short-circuit &
                                // evaluates each operand but yields the same result as &&, so
                                // files that another process still had open are never archived.
                                if (ConfigAutoImport.I.EnableArchive &
                                    showCutOffFreshHandsFilterMessage &
                                    fileShareMode != FileShare.ReadWrite) // if true this mean that we were reading file on other application that why we are opening it with ReadWrite file share mode
                                {
                                    _autoImportHelper.ArchiveFile(file, stream);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // A failure on one file is logged and the loop goes on to the next.
                            LogSessions.AutoImport.LogException("Failed to process file \"" + file +
                                                                "\" while starting auto import", e);
                        }
                    }
                }
                else
                {
                    // In side tracker mode, a single call imports everything and returns the
                    // count.
                    importedFreshHandsCount = _autoImportHelper.ImportNewHandsFromSideTracker();
                }

                if (showCutOffFreshHandsFilterMessage)
                {
                    // Arhive only runs after the size-limited fresh-file pass.
                    _autoImportHelper.Arhive();
                }

                LogSessions.AutoImport.LogMessage($"AutoImported {importedFreshHandsCount} fresh hands");

                // Published even when the count is zero, marking the end of the first pass.
                EventAggregator.GetEvent<InitialAutoImportIterationCompleted>().Publish(importedFreshHandsCount);

                if (!ConfigAutoImport.I.EnableImportFromSideTracker ||
                    ConfigAutoImport.I.SideDatabaseName == null ||
                    ConfigAutoImport.I.SideTrackerService?.Value == null)
                {
                    // Watches only folders that exist now, polling at MonitorNewHandsIntervalMs
                    // for .txt and .xml files. Folders created later are added by the
                    // folder-creation timer.
                    _watcher = new FilesWatcherQueued(ConfigAutoImport.I.AutoImportFolders
                            .Where(Directory.Exists),
                        ConfigAutoImport.I.MonitorNewHandsIntervalMs, LogSessions.AutoImport,
                        new[] { ".txt", ".xml" });

                    _watcher.FilesChanged += OnAutoImportFilesChanged;
                    _watcher.Enabled = true;

                    _checkFolderCreationTimer.Start();
                    _archiveHandsTimer.Start();
                }
                else
                {
                    // Side tracker mode has no watcher, so this timer is the only source of new
                    // hands.
                    _checkHands.Start();
                }

                _savePlayersTimer.Start();

                // The base worker is started only after the mode-specific timers are running.
                base.Start();

                IsStarted = true;
                LogSessions.AutoImport.LeaveMethod("AutoImportWorker.Start");
            }
        }

        /// <summary>
        /// Null-conditional calls let Stop run before any Start. The watcher is disposed rather
        /// than paused, so the next Start builds a new one.
        /// </summary>
        public override void Stop()
        {
            LogSessions.AutoImport.EnterMethod("Stop");

            lock (_sync)
            {
                LogSessions.AutoImport.LogMessage("Auto import stopped");

                _checkHands?.Stop();
                _watcher?.Dispose();
                _archiveHandsTimer?.Stop();
                _savePlayersTimer?.Stop();
                _checkFolderCreationTimer?.Stop();

                // Flushes pending auto-import changes on every stop instead of leaving them for
                // the next save tick.
                Workflow.Get<PsdCache>().FlushChangedByAutoImport();

                base.Stop();

                // After base.Stop, the base IsStopping flag is reset and the started flag cleared.
                IsStopping = false;
                IsStarted = false;
            }

            LogSessions.AutoImport.LeaveMethod("Stop");
        }

        /// <summary>
        /// Holding the lock across both calls keeps any handler from running between the Stop and
        /// the Start.
        /// </summary>
        private void Restart()
        {
            LogSessions.AutoImport.EnterMethod("Restart");

            lock (_sync)
            {
                Stop();
                Start();
            }

            LogSessions.AutoImport.LeaveMethod("Restart");
        }

        /// <summary>
        /// Checks shutdown both before and after taking the lock, since shutdown can begin while
        /// the handler waits on the lock. Files are ordered the same way as in the first pass and
        /// are never archived here.
        /// </summary>
        private void OnAutoImportFilesChanged(List<string> files)
        {
            if (ApplicationHelper.IsShuttingDown)
            {
                return;
            }

            LogSessions.AutoImport.EnterMethod("OnAutoImportFilesChanged");

            lock (_sync)
            {
                if (ApplicationHelper.IsShuttingDown)
                {
                    return;
                }

                foreach (string file in ExcludeTempFiles(files)
                             .OrderBy(u => u, new AutoImportFilesSorter()))
                {
                    ImportHandsFromFile(file);
                }
            }

            LogSessions.AutoImport.LeaveMethod("OnAutoImportFilesChanged");
        }

        /// <summary>
        /// Tournament summaries are archived right after import unless shutdown has begun or the
        /// file was shared. Hand files are archived only when archiveFileAfterImport is set, which
        /// the archive timer does, and no stop has been requested. Exceptions are logged, not
        /// thrown.
        /// </summary>
        private void ImportHandsFromFile(string file, bool archiveFileAfterImport = false)
        {
            try
            {
                FileStream stream = OpenFileForUse(file, out var fileShareMode);

                using (stream)
                {
                    if (TournamentSummaryParseHelper.IsTournamentSummary(FileHelper.GetJustFileName(file)))
                    {
                        _autoImportHelper.ImportTournamentSummary(file);

                        LogSessions.AutoImport.LogMessage("Autoimported tournament summary from " + file);

                        if (!ApplicationHelper.IsShuttingDown &&
                            fileShareMode !=
                            FileShare.ReadWrite) // if true this mean that we were reading file on other application that why we are opening it with ReadWrite file share mode
                        {
                            _autoImportHelper.ArchiveFile(file, stream);
                        }
                    }
                    else
                    {
                        LogSessions.AutoImport.EnterMethod("_autoImportHelper.ImportNewHands from " + file);
                        var importedCount = _autoImportHelper.ImportNewHands(_autoImportHelper.GetHandsToImportFromFile(file));

                        LogSessions.AutoImport.LeaveMethod(
                            $"_autoImportHelper.ImportNewHands {importedCount} hands imported from {file}");

                        if (archiveFileAfterImport && !StopRequested && !ApplicationHelper.IsShuttingDown &&
                            fileShareMode !=
                            FileShare.ReadWrite) // if true this mean that we were reading file on other application that why we are opening it with ReadWrite file share mode
                        {
                            _autoImportHelper.ArchiveFile(file, stream);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogSessions.AutoImport.LogException("Failed to auto import from file " + file, e);
            }
        }

        /// <summary>
        /// First tries a share mode that lets other processes only read. That open fails with
        /// IOException when another process has the file open for writing, so the method retries
        /// while allowing writers and reports ReadWrite, which callers use to skip archiving. If
        /// the second open also fails, the exception reaches the caller's catch.
        /// </summary>
        private FileStream OpenFileForUse(string file, out FileShare fileShareMode)
        {
            FileStream stream;
            
            try
            {
                fileShareMode = FileShare.Read;
                stream = File.Open(file, FileMode.Open, FileAccess.Read, FileShare.Read);
            }
            catch (IOException)
            {
                fileShareMode = FileShare.ReadWrite;
                stream = File.Open(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            }

            return stream;
        }

        /// <summary>
        /// Returns a new list and leaves the input unchanged.
        /// </summary>
        public List<string> ExcludeTempFiles(List<string> files) => files
            .Where(d => !AutoImportHelper.IsFileContainsTempData(d))
            .ToList();

        /// <summary>
        /// The side tracker settings are checked again on every tick, so a tick that arrives after
        /// a stop request or a settings change imports nothing.
        /// </summary>
        private void OnCheckHandsEllapsed(object sender, ElapsedEventArgs e)
        {
            if (ApplicationHelper.IsShuttingDown)
            {
                return;
            }

            LogSessions.AutoImport.EnterMethod("OnCheckHandsTimerEllapsed");

            lock (_sync)
            {
                if (ApplicationHelper.IsShuttingDown)
                {
                    return;
                }

                if (!StopRequested && ConfigAutoImport.I.EnableImportFromSideTracker &&
                    ConfigAutoImport.I.SideDatabaseName != null)
                {
                    if (ConfigAutoImport.I.SideTrackerService?.Value != null)
                    {
                        _autoImportHelper.ImportNewHandsFromSideTracker();
                    }
                }
            }

            LogSessions.AutoImport.LeaveMethod("OnCheckHandsTimerEllapsed");
        }

        /// <summary>
        /// Files older than one archive interval are taken, e.g. 600000 ms gives 10 minutes. The
        /// whole list is built before any file is imported or archived.
        /// </summary>
        private void OnArchiveHandsTimerEllapsed(object sender, ElapsedEventArgs e)
        {
            if (ApplicationHelper.IsShuttingDown || StopRequested)
            {
                return;
            }

            lock (_sync)
            {
                foreach (string file in _autoImportHelper.GetOldFilesToArchive(TimeSpan.FromMilliseconds(ConfigAutoImport.I.ArchiveHandsIntervalMs)).ToList())
                {
                    ImportHandsFromFile(file, archiveFileAfterImport: true);
                }
            }
        }

        /// <summary>
        /// Takes no lock, so a save can overlap an import that is running on another timer thread.
        /// </summary>
        private void OnSavePlayersTimerEllapsed(object sender, ElapsedEventArgs e)
        {
            LogSessions.AutoImport.EnterMethod("OnSavePlayersTimerEllapsed");

            if (!StopRequested)
            {
                Workflow.Get<PsdCache>().FlushChangedByAutoImport();
                Workflow.Get<TournamentInfoRepository>().Save();
            }

            LogSessions.AutoImport.LeaveMethod("OnSavePlayersTimerEllapsed");
        }

        /// <summary>
        /// Runs only in folder mode, after Start has created the watcher. Adds each configured
        /// folder that now exists but is not yet monitored.
        /// </summary>
        private void OnCheckFolderCreationTimerTick(object sender, ElapsedEventArgs e)
        {
            lock (_sync)
            {
                if (ApplicationHelper.IsShuttingDown)
                {
                    return;
                }

                foreach (string folder in ConfigAutoImport.I.AutoImportFolders.Where(
                             autoImportFolder =>
                                 (Directory.Exists(autoImportFolder) &&
                                  !this._watcher.IsDirectoryMonitored(autoImportFolder))))
                {
                    LogSessions.AutoImport.LogMessage("ADD NEW DIRECTORY TO MONITOR: " + folder);
                    _watcher.AddDirectoryToMonitor(folder);
                }
            }
        }

        /// <summary>
        /// Starting on load and after a manual import, and stopping on close and at the start of a
        /// manual import, keeps the two kinds of import from running at once.
        /// </summary>
        private void OnApplicationLoaded(object obj) => Start();

        private void OnApplicationClosing(object obj) => Stop();

        private void OnManualImportStopped(object obj) => Start();

        private void OnManualImportStarted(object obj) => Stop();

        private void OnConfigAutoImportChanged(ConfigAutoImport obj) => OnConfigAutoImportChanged();

        /// <summary>
        /// Restarts only a worker that is running. On the main thread, Restart is moved to a task
        /// because Start throws on an STA thread and blocks while it imports. The telemetry tag is
        /// refreshed either way.
        /// </summary>
        private void OnConfigAutoImportChanged()
        {
            LogSessions.AutoImport.EnterMethod("AutoImportHelper.OnConfigAutoImportChanged");

            if (IsStarted)
            {
                if (DispatcherHelper.IsMainThread())
                {
                    Task.Factory.StartNew(Restart);
                }
                else
                {
                    Restart();
                }
            }

            if (ConfigAutoImport.I.EnableImportFromSideTracker && ConfigAutoImport.I.SideTrackerService.Value != null)
            {
                Telemetry.SetContextProperty(TeleProperties.SideTrackerDatabase,
                    SideTrackersHelper.GetSideTracker(ConfigAutoImport.I.SideTrackerService.Value));
            }

            LogSessions.AutoImport.LeaveMethod("AutoImportHelper.OnConfigAutoImportChanged");
        }

        /// <summary>
        /// The flag makes repeated calls do nothing.
        /// </summary>
        public void Dispose()
        {
            if (!_isDisposed)
            {
                _checkFolderCreationTimer.Dispose();
                _savePlayersTimer.Dispose();
                _checkHands.Dispose();
                _archiveHandsTimer.Dispose();
                _watcher?.Dispose();

                _isDisposed = true;
            }
        }
    }
}
