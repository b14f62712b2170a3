using System;
using System.IO;

namespace Common
{
    /// <summary>
    /// Watches one file and reports its path when the file is created, changed or renamed into
    /// place. Nothing is reported until Enable is called.
    /// </summary>
    public sealed class SingleFileWatcher : IDisposable
    {
        private readonly string _path;
        private FileSystemWatcher _watcher;

        public event Action<string> Changed;

        public SingleFileWatcher(string path)
        {
            _path = path;
        }

        /// <summary>
        /// Does nothing when the file's folder does not exist.
        /// </summary>
        public void Enable()
        {
            string directory = Path.GetDirectoryName(_path);
            if (_watcher != null || string.IsNullOrEmpty(directory) || !Directory.Exists(directory))
                return;
            _watcher = new FileSystemWatcher(directory, Path.GetFileName(_path))
            {
                NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.FileName | NotifyFilters.Size
            };
            _watcher.Changed += OnFileEvent;
            _watcher.Created += OnFileEvent;
            _watcher.Renamed += OnFileEvent;
            _watcher.EnableRaisingEvents = true;
        }

        private void OnFileEvent(object sender, FileSystemEventArgs e)
        {
            Changed?.Invoke(_path);
        }

        public void Dispose()
        {
            _watcher?.Dispose();
            _watcher = null;
        }
    }
}
