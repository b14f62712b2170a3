/*
 * Copies the state of an IProgressProvider into properties that raise change notifications. The
 * provider's Started event sets IsWorking and starts a 500 ms DispatcherTimer. Each tick queues
 * OnProgress on the dispatcher captured in the constructor, and CurrentOperationChanged calls
 * OnProgress at once. Completed clears IsWorking and stops the timer. OnProgress refreshes all
 * five display properties together from the provider.
 */
using System;
using System.Windows.Threading;
using Common;
namespace ZenreVex.Common
{
    public class ProgressViewModel : ObservableObject
    {
        /// <summary>
        /// Poll period in milliseconds; it is read when each instance is constructed, so a new
        /// value affects only later instances.
        /// </summary>
        private static int uk_Interval = 500;
        private string progressDetails;
        private string currentOperationDescription;
        private string elapsedTimeString;
        private double progressPercents;
        private bool performingProgresslessOperation;
        private bool isWorking;
        private IProgressProvider progressProvider;

        public IProgressProvider IProgressProvider
        {
            get => progressProvider;
            set => progressProvider = value;
        }

        DispatcherTimer timer = new DispatcherTimer();
        /// <summary>
        /// Subscribes directly to the provider's events, so iProgressProvider must not be null.
        /// </summary>
        public ProgressViewModel(IProgressProvider iProgressProvider)
        {
            // Captured before any handler runs, so timer ticks queue OnProgress onto the thread
            // that built the view model.
            Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
            IProgressProvider = iProgressProvider;
            iProgressProvider.Started += () =>
            {
                IsWorking = true;
                timer.Start();
            };
            timer.Interval = TimeSpan.FromMilliseconds(uk_Interval);
            timer.Tick += (s, e) => { dispatcher.BeginInvoke((Action)(() => { OnProgress(); })); };
            // Unlike timer ticks, this runs OnProgress directly on whatever thread raises the
            // event.
            iProgressProvider.CurrentOperationChanged += () => { OnProgress(); };
            iProgressProvider.Completed += () =>
            {
                IsWorking = false; 
                // After Completed, values stay as last copied until the next Started or
                // CurrentOperationChanged.
                timer.Stop();
            };
        }

        public string ProgressDetails
        {
            get => progressDetails;
            set
            {
                progressDetails = value;
                RaisePropertyChanged("ProgressDetails");
            }
        }

        public string CurrentOperationDesctription
        {
            get => currentOperationDescription;
            set
            {
                currentOperationDescription = value;
                RaisePropertyChanged("CurrentOperationDesctription");
            }
        }

        public string ElapsedTimeString
        {
            get => elapsedTimeString;
            set
            {
                elapsedTimeString = value;
                RaisePropertyChanged("ElapsedTimeString");
            }
        }

        public double ProgressPercents
        {
            get => progressPercents;
            set
            {
                progressPercents = value;
                RaisePropertyChanged("ProgressPercents");
            }
        }

        public bool PerformingProgresslessOperation
        {
            get => performingProgresslessOperation;
            set
            {
                performingProgresslessOperation = value;
                RaisePropertyChanged("PerformingProgresslessOperation");
            }
        }

        public bool IsWorking
        {
            get => isWorking;
            set
            {
                isWorking = value;
                RaisePropertyChanged("IsWorking");
            }
        }

        void OnProgress()
        {
            ProgressDetails = IProgressProvider.ProgressDetails;
            CurrentOperationDesctription = IProgressProvider.CurrentOperationDescription;
            ProgressPercents = IProgressProvider.ProgressPercents;
            PerformingProgresslessOperation = IProgressProvider.PerformingProgresslessOperation;
            // The hh specifier shows only the hours part of the TimeSpan, so 1 day 2 h 3 min 4 s
            // becomes 02:03:04.
            ElapsedTimeString = IProgressProvider.ElapsedTime.ToString(@"hh\:mm\:ss");
        }
    }
}
