/*
 * Base view model that loads a list of session items and a summary in the background and exposes
 * them as bindable properties. A subclass supplies GetSessions; Load runs it on a task, then
 * publishes Sessions, IsLoading, IsEmpty, Summary and IsLoaded. A ManualResetEvent lets other
 * threads block in WaitWhileLoading until loading ends. Dispose also releases that event. Load,
 * WaitWhileLoading and Dispose share one lock so the event is never signalled or waited on after
 * disposal.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows.Data;
using ZenreVex.DataModel;
using Common;
using System.Threading.Tasks;

namespace ZenreVex.DataView
{
    public abstract class SessionsViewModel<TViewModel, TSummary> : ObservableObject, ISessionsViewModel, IDisposable
    {
        protected object LockObject = new object();
        private readonly object _disposedLockObject = new object();
        private bool _disposed;
        /// <summary>
        /// Starts unsignalled; Load signals it when results are published, and Dispose signals it
        /// so waiters are released.
        /// </summary>
        private readonly ManualResetEvent _loadedResetEvent = new ManualResetEvent(false);

        private ObservableCollection<TViewModel> _sessions = new ObservableCollection<TViewModel>();
        public ObservableCollection<TViewModel> Sessions
        {
            get => _sessions;
            set
            {
                _sessions = value;
                RaisePropertyChanged("Sessions");
            }
        }

        private ListCollectionView _sessionsView;
        public ListCollectionView SessionsView
        {
            get => _sessionsView;
            set
            {
                _sessionsView = value;
                RaisePropertyChanged("SessionsView");
            }
        }

        private TViewModel _selectedSession;
        public TViewModel SelectedSession
        {
            get => _selectedSession;
            set
            {
                // PropertyChanged is raised on every set, but SelectedSessionChangedHandler only
                // runs when the value really differs.
                var changed = !Equals(_selectedSession, value);
                _selectedSession = value;
                RaisePropertyChanged("SelectedSession");
                if (changed)
                    SelectedSessionChangedHandler(value);
            }
        }

        private bool _isEmpty;
        public bool IsEmpty
        {
            get => _isEmpty;
            set
            {
                _isEmpty = value;
                RaisePropertyChanged("IsEmpty");
            }
        }

        private bool _isLoading = true;
        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                RaisePropertyChanged("IsLoading");
            }
        }

        private bool _isLoaded = false;
        public bool IsLoaded
        {
            get => _isLoaded;
            set
            {
                _isLoaded = value;
                RaisePropertyChanged("IsLoaded");
            }
        }

        private TSummary _summary;
        public TSummary Summary
        {
            get => _summary;
            set
            {
                _summary = value;
                RaisePropertyChanged("Summary");
            }
        }

        private PlayerStatisticsData _psd;
        public PlayerStatisticsData Psd { get => _psd; set => _psd = value; }

        private ReportDateRange _reportDateRange;
        public ReportDateRange ReportDateRange { get => _reportDateRange; set => _reportDateRange = value; }

        protected SessionsViewModel(PlayerStatisticsData psd, ReportDateRange dateRange)
        {
            Psd = psd;
            // The view wraps the collection present at construction.
            SessionsView = new ListCollectionView(Sessions);
            ReportDateRange = dateRange;
        }
        /// <summary>
        /// Returns at once after disposal; otherwise blocks until Load finishes or the object is
        /// disposed.
        /// </summary>
        public void WaitWhileLoading()
        {
            lock (_disposedLockObject)
            {
                if (_disposed)
                    return;
            }
            _loadedResetEvent?.WaitOne();
        }

        public async Task Load()
        {
            TSummary summary = default(TSummary);
            // GetSessions runs on a separate task and fills the captured summary through its out
            // parameter. The variable is read only after the await, once the task has finished.
            var sessions = await Task.Factory.StartNew(() =>
                new ObservableCollection<TViewModel>(GetSessions(Psd, out summary)));

            Sessions = sessions;
            // Property updates happen after the await, so they run on the context that called
            // Load.
            IsLoading = false;
            IsEmpty = Sessions.Count == 0;
            Summary = summary;
            IsLoaded = true;
            // Checked under the lock because signalling a disposed event throws.
            lock (_disposedLockObject)
            {
                if (!_disposed)
                    _loadedResetEvent.Set();
            }
        }

        protected abstract IEnumerable<TViewModel> GetSessions(PlayerStatisticsData psd, out TSummary summary);

        protected virtual void SelectedSessionChangedHandler(TViewModel value)
        { }
        
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only explicit disposal does work; a second call returns at once because of the _disposed
        /// flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;
            lock (_disposedLockObject)
            {
                if (_disposed)
                    return;
                _disposed = true;
                // Signals before disposing, so any thread blocked in WaitWhileLoading is released
                // instead of waiting on a closed handle.
                _loadedResetEvent?.Set();
                _loadedResetEvent?.Dispose();
            }
        }
    }
}
