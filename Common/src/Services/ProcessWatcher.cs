/*
 * Creates one ProcessWatchInfo per Watch call and re-raises its Started and Terminated
 * notifications as ProcessStarted and ProcessTerminated. A name list, updated under a lock, keeps
 * a name from being given to a second watcher. Dispose disposes every watcher created, and it also
 * runs when the application-closing event is published.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Services.Logger;

namespace Common.Services
{
    public sealed class ProcessWatcher : IDisposable
    {
        public event Action<ProcessEventArgs> ProcessStarted;
        public event Action<ProcessEventArgs> ProcessTerminated;

        public List<ProcessWatchInfo> _watchers = new List<ProcessWatchInfo>();
        public List<string> _watchedProcesses = new List<string>();

        private readonly object _lockObject = new object();

        public ProcessWatcher()
        {
            // Subscribes on the aggregator that exists at construction. If Workflow.Clear later
            // replaces the aggregator, a closing event from the new one does not reach this
            // instance.
            Workflow.EventAggregator
                .GetEvent<CompositeEvents.ApplicationClosing>()
                .Subscribe(x =>
                {
                    Dispose();
                });
        }

        public void Watch(params string[] processNames)
        {
            lock (_lockObject)
            {
                // Drops names that are already watched, so Watch("a","b") after Watch("a") adds
                // only "b". If every name is filtered out, a watcher is still created with an
                // empty array.
                processNames = processNames.Where(x => !_watchedProcesses.Contains(x)).ToArray();
                _watchedProcesses.AddRange(processNames);

                var watcher = new ProcessWatchInfo(processNames);
                _watchers.Add(watcher);
                // Each handler reads the event when it is raised, so subscribers added after Watch
                // still get notifications.
                watcher.Started += x => ProcessStarted?.Invoke(x);
                watcher.Terminated += x => ProcessTerminated?.Invoke(x);
            }
        }

        public void Watch(string processName)
        {
            if (processName == null)
                throw new ArgumentNullException(nameof(processName));

            lock (_lockObject)
            {
                if (_watchedProcesses.Contains(processName) == false)
                {
                    _watchedProcesses.Add(processName);

                    var watcher = new ProcessWatchInfo(processName);
                    _watchers.Add(watcher);
                    watcher.Started += x => ProcessStarted?.Invoke(x);
                    watcher.Terminated += x => ProcessTerminated?.Invoke(x);
                }
            }
        }

        public void Dispose()
        {
            foreach (var w in _watchers)
                w.Dispose();
        }
    }
}
