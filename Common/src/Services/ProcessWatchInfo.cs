using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace Common.Services
{
    /// <summary>
    /// Watches processes by file name (e.g. "pokerstars.exe", case-insensitive) and raises Started
    /// and Terminated as they come and go. Processes already running when watching starts raise
    /// nothing; FindRunningProcesses lists them. The process list is polled once a second.
    /// </summary>
    public sealed class ProcessWatchInfo : IDisposable
    {
        private const int PollIntervalMs = 1000;

        private readonly string[] _processNames;
        private readonly Timer _timer;
        private readonly object _lock = new object();
        private Dictionary<int, string> _running;
        private bool _disposed;

        public event Action<ProcessEventArgs> Started;
        public event Action<ProcessEventArgs> Terminated;

        public ProcessWatchInfo(string processName) : this(new[] { processName })
        {
        }

        public ProcessWatchInfo(string[] processNames)
        {
            _processNames = processNames ?? throw new ArgumentNullException(nameof(processNames));
            _running = FindRunningProcesses(_processNames).ToDictionary(p => p.ProcessId, p => p.ProcessName);
            _timer = new Timer(_ => Poll(), null, PollIntervalMs, PollIntervalMs);
        }

        /// <summary>The running processes whose file name is one of the names, with the name as given.</summary>
        public static IEnumerable<ProcessNamePID> FindRunningProcesses(string[] processNames)
        {
            var result = new List<ProcessNamePID>();
            foreach (var process in Process.GetProcesses())
            {
                using (process)
                {
                    string name;
                    try { name = process.ProcessName; }
                    catch (InvalidOperationException) { continue; }

                    var match = processNames.FirstOrDefault(n => IsSameName(n, name));
                    if (match != null)
                        result.Add(new ProcessNamePID { ProcessName = match, ProcessId = process.Id });
                }
            }
            return result;
        }

        private static bool IsSameName(string watchedName, string processName)
        {
            return string.Equals(watchedName, processName, StringComparison.OrdinalIgnoreCase)
                || string.Equals(watchedName, processName + ".exe", StringComparison.OrdinalIgnoreCase);
        }

        private void Poll()
        {
            List<ProcessEventArgs> started, terminated;
            lock (_lock)
            {
                if (_disposed)
                    return;

                var now = FindRunningProcesses(_processNames).ToDictionary(p => p.ProcessId, p => p.ProcessName);
                started = now.Where(p => !_running.ContainsKey(p.Key))
                    .Select(p => new ProcessEventArgs { ProcessId = p.Key, ProcessName = p.Value }).ToList();
                terminated = _running.Where(p => !now.ContainsKey(p.Key))
                    .Select(p => new ProcessEventArgs { ProcessId = p.Key, ProcessName = p.Value }).ToList();
                _running = now;
            }

            foreach (var args in started)
                Started?.Invoke(args);
            foreach (var args in terminated)
                Terminated?.Invoke(args);
        }

        public void Dispose()
        {
            lock (_lock)
            {
                if (_disposed)
                    return;
                _disposed = true;
            }
            _timer.Dispose();
        }
    }
}
