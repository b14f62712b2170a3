using Gurock.SmartInspect;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Timers;

namespace ZenreVex.Import
{
    /// <summary>
    /// Watches folders (with their subfolders) for created, changed and renamed files of the
    /// given extensions, queues their paths and hands the queued paths over together once per
    /// interval, so a file written in many small steps is reported once per interval.
    /// </summary>
    public class FilesWatcherQueued : IDisposable
    {
        private readonly object _sync = new object();
        private readonly Dictionary<string, FileSystemWatcher> _watchers = new Dictionary<string, FileSystemWatcher>(StringComparer.OrdinalIgnoreCase);
        private readonly List<string> _queue = new List<string>();
        private readonly HashSet<string> _queued = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly string[] _extensions;
        private readonly Session _log;
        private readonly Timer _timer;
        private bool _enabled;
        private bool _disposed;

        public event Action<List<string>> FilesChanged;

        public FilesWatcherQueued(IEnumerable<string> directories, int intervalMs, Session log, string[] extensions)
        {
            _log = log;
            _extensions = extensions ?? new string[0];
            _timer = new Timer(Math.Max(1, intervalMs)) { AutoReset = false };
            _timer.Elapsed += OnTimerElapsed;

            foreach (var directory in directories)
                AddDirectoryToMonitor(directory);
        }

        /// <summary>
        /// Turns the folder watchers and the hand-over timer on or off; paths already queued stay
        /// queued.
        /// </summary>
        public bool Enabled
        {
            get
            {
                lock (_sync)
                    return _enabled;
            }
            set
            {
                lock (_sync)
                {
                    if (_disposed)
                        return;

                    _enabled = value;
                    foreach (var watcher in _watchers.Values)
                        watcher.EnableRaisingEvents = value;

                    if (value)
                        _timer.Start();
                    else
                        _timer.Stop();
                }
            }
        }

        public bool IsDirectoryMonitored(string directory)
        {
            lock (_sync)
                return _watchers.ContainsKey(NormalizeDirectory(directory));
        }

        public void AddDirectoryToMonitor(string directory)
        {
            lock (_sync)
            {
                var key = NormalizeDirectory(directory);
                if (_disposed || _watchers.ContainsKey(key))
                    return;

                var watcher = new FileSystemWatcher(directory)
                {
                    IncludeSubdirectories = true,
                    NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite | NotifyFilters.Size
                };
                watcher.Created += (s, e) => Enqueue(e.FullPath);
                watcher.Changed += (s, e) => Enqueue(e.FullPath);
                watcher.Renamed += (s, e) => Enqueue(e.FullPath);
                watcher.Error += (s, e) => _log?.LogException("Files watcher error in " + directory, e.GetException());
                watcher.EnableRaisingEvents = _enabled;

                _watchers.Add(key, watcher);
            }
        }

        private void Enqueue(string path)
        {
            if (!_extensions.Any(ext => path.EndsWith(ext, StringComparison.OrdinalIgnoreCase)))
                return;

            lock (_sync)
            {
                if (_queued.Add(path))
                    _queue.Add(path);
            }
        }

        private void OnTimerElapsed(object sender, ElapsedEventArgs e)
        {
            List<string> files = null;
            lock (_sync)
            {
                if (_disposed)
                    return;

                if (_queue.Count > 0)
                {
                    files = new List<string>(_queue);
                    _queue.Clear();
                    _queued.Clear();
                }
            }

            try
            {
                if (files != null)
                    FilesChanged?.Invoke(files);
            }
            catch (Exception ex)
            {
                _log?.LogException("Files watcher handler failed", ex);
            }
            finally
            {
                lock (_sync)
                {
                    if (_enabled && !_disposed)
                        _timer.Start();
                }
            }
        }

        private static string NormalizeDirectory(string directory)
        {
            return Path.GetFullPath(directory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        }

        public void Dispose()
        {
            lock (_sync)
            {
                if (_disposed)
                    return;

                _disposed = true;
                _enabled = false;
                _timer.Stop();
                _timer.Dispose();
                foreach (var watcher in _watchers.Values)
                {
                    watcher.EnableRaisingEvents = false;
                    watcher.Dispose();
                }
                _watchers.Clear();
                _queue.Clear();
                _queued.Clear();
            }
        }
    }
}
