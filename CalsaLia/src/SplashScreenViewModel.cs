/*
 * View model for the splash screen that takes load-status callbacks and exposes Status and
 * IsVisible as change-notifying properties for binding. On connection loss it saves the current
 * status and shows a connecting message, then restores the saved status on reconnect.
 */
using Common;
using ZenreVex;

namespace CalsaLia
{
    public class SplashScreenViewModel: ObservableObject, ILoadStatusObserver
    {
        private bool _IsVisible = true;

        public bool IsVisible
        {
            get => _IsVisible;
            set
            {
                _IsVisible = value;
                RaisePropertyChanged(nameof(IsVisible));
            }
        }

        private string _Status;
        /// <summary>
        /// Holds the status saved by OnConnectionLost for OnReconnected to restore.
        /// </summary>
        private string _statusBuf;

        public string Status
        {
            get => _Status;
            set
            {
                _Status = value;
                RaisePropertyChanged(nameof(Status));
            }
        }

        public void OnConnectionLost()
        {
            _statusBuf = Status;
            Status = "Connecting to server...";
        }

        public void OnReconnected()
        {
            Status = _statusBuf;
        }

        public void OnStatusChanged(string newStatus)
        {
            Status = newStatus;
        }

        public void OnStartupDialogOpened()
        {
            IsVisible = false;
        }

        /// <summary>
        /// Shown again only if the startup dialog succeeded; otherwise it stays hidden.
        /// </summary>
        public void OnStartupDialogClosed(bool success)
        {
            IsVisible = success;
        }
    }
}
