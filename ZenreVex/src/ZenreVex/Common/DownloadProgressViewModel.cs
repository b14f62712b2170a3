/*
 * Tracks a download's progress for binding. Callers report the total size and each received chunk,
 * and a DispatcherTimer started by OnDownloadStarted reads those counters every 200 ms to refresh
 * the percentage and the "downloaded/total Mb" text. OnDownloadCompleted stops that timer, so it
 * must come after OnDownloadStarted. PerformingProgresslessOperation stays true until the received
 * amount rounds to more than 0 Mb.
 */
using System;
using System.Windows.Threading;
using Common;

namespace ZenreVex.Common
{
    public class DownloadProgressViewModel : ObservableObject
    {
        public DispatcherTimer _updateProgressTimer;

        private double progressPercents;
        private string prorgessDescription;
        private bool performingProgresslessOperation;

        /// <summary>
        /// These are plain fields: the On* callbacks change them and each timer tick reads them,
        /// and changing them raises no notification on its own.
        /// </summary>
        public int BytesToDownload;
        public int DownloadedBytes;

        public double ProgressPercents
        {
            get { return progressPercents; }
            set
            {
                progressPercents = value;
                RaisePropertyChanged();
            }
        }

        public string ProrgessDescription
        {
            get { return prorgessDescription; }
            set
            {
                prorgessDescription = value;
                RaisePropertyChanged();
            }
        }

        public bool PerformingProgresslessOperation
        {
            get { return performingProgresslessOperation; }
            set
            {
                performingProgresslessOperation = value;
                RaisePropertyChanged();
            }
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            UpdateProgress();
        }

        private void UpdateProgress()
        {
            // Example: 524288 of 2097152 bytes gives 25.
            ProgressPercents = (double)DownloadedBytes / BytesToDownload * 100;

            // Indeterminate mode ends only once at least 5243 bytes have arrived, because smaller
            // amounts round to 0.00 Mb.
            if (BytesToMbs(DownloadedBytes) > 0)
            {
                PerformingProgresslessOperation = false;
            }

            ProrgessDescription = $"{BytesToMbs(DownloadedBytes)}/{BytesToMbs(BytesToDownload)} Mb";
        }

        public void OnDownloadStarted()
        {
            // Indeterminate mode stays on until UpdateProgress sees a nonzero megabyte figure.
            PerformingProgresslessOperation = true;
            _updateProgressTimer = new DispatcherTimer();
            _updateProgressTimer.Interval = TimeSpan.FromMilliseconds(200);
            _updateProgressTimer.Tick += Timer_Tick;
            _updateProgressTimer.Start();
        }

        private double BytesToMbs(int bytes)
        {
            // Example: 1572864 bytes gives 1.5.
            return Math.Round((double)bytes / 1048576, 2); // 1024 * 1024
        }

        public void OnDownloadSizeKnown(int bytesToDownloadCount)
        {
            BytesToDownload = bytesToDownloadCount;
        }

        public void OnBytesReceived(int bytesCount)
        {
            // Adds to the running total, so each call must pass only the size of the new chunk.
            DownloadedBytes += bytesCount;
        }

        public void OnDownloadCompleted()
        {
            _updateProgressTimer.Stop();
        }
    }
}
