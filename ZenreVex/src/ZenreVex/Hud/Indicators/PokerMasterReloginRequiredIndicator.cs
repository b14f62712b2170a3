using System;
using System.Linq;
using System.Windows.Threading;
using CalsaLiaTrafficBridge;
using Common;

namespace ZenreVex.Hud.Indicators
{
    /// <summary>
    /// Shown in the main window while a PokerMaster hero seen in the traffic has no verified
    /// traffic key in the store: the hero must log in again in the client for the HUD to read
    /// his tables.
    /// </summary>
    public class PokerMasterReloginRequiredIndicator : ObservableObject
    {
        private static readonly TimeSpan CheckInterval = TimeSpan.FromSeconds(10);
        private readonly DispatcherTimer _timer;
        private bool _isReloginRequired;

        public PokerMasterReloginRequiredIndicator()
        {
            _timer = new DispatcherTimer { Interval = CheckInterval };
            _timer.Tick += (s, e) => Update();
            _timer.Start();
        }

        public bool IsReloginRequired
        {
            get { return _isReloginRequired; }
            private set
            {
                if (_isReloginRequired == value)
                    return;
                _isReloginRequired = value;
                RaisePropertyChanged();
            }
        }

        private void Update()
        {
            var store = Workflow.Get<SessionKeyStore>();
            var heroUuids = Workflow.Get<PmHeroUuidsCache>()?.GetAll();
            IsReloginRequired = store != null && heroUuids != null && heroUuids.Any(uuid => !store.HasVerifiedKey(uuid));
        }
    }
}
