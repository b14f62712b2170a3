/*
 * Drives replayer navigation through commands: each CanExecute asks a state provider, and each
 * Execute forwards to an observer, so the hand position lives outside this class. Only IsPlaying
 * and CurrentStreet are kept here. Auto-play runs a DispatcherTimer that advances one action per
 * tick until the provider reports no next action. Providers and observers can be swapped after
 * construction through the chaining OnHand... methods. Manual stepping stops auto-play first.
 */
using System;
using System.Windows.Input;
using System.Windows.Threading;
using dalbeRel;
using Common;

namespace ZenreVex.Replayer
{
    public class ReplayerNavigationViewModel : ObservableObject
    {
        /// <summary>
        /// The state provider is only queried and the observer is only told what to do; the same
        /// split holds for the hand-list pair below.
        /// </summary>
        IReplayerHandNavigationStateProvider _handStateProvider;
        IReplayerHandNavigationObserver _handObserver;

        /// <summary>
        /// Both may be null; hand-list commands exist only when the state provider is given.
        /// </summary>
        IReplayerHandListNavigationStateProvider _handListStateProvider;
        IReplayerHandListNavigationObserver _handListObserver;

        /// <summary>
        /// A new timer is created on each Play; OnStop and the tick handler stop the latest one.
        /// </summary>
        DispatcherTimer _timer;

        public bool ShowHandListNavigation { get; set; } = false;

        bool _isPlaying = false;
        public bool IsPlaying
        {
            get => _isPlaying;
            set
            {
                _isPlaying = value;
                RaisePropertyChanged("IsPlaying");
            }
        }
        /// <summary>
        /// Set by street switching and by a provider change; stepping actions do not update it
        /// here.
        /// </summary>
        Streets _currentStreet;
        public Streets CurrentStreet
        {
            get => _currentStreet;
            set
            {
                _currentStreet = value;
                RaisePropertyChanged("CurrentStreet");
            }
        }

        public ICommand NextActionCommand { get; set; }
        public ICommand PreviousActionCommand { get; set; }
        public ICommand PlayCommand { get; set; }
        public ICommand StopCommand { get; set; }
        public ICommand ResetCommand { get; set; }
        public RelayCommand<Streets> SwitchStreetCommand { get; set; }

        public ICommand SkipToEndCommand { get; set; }

        public RelayCommand NextHandCommand { get; set; }
        public RelayCommand PreviousHandCommand { get; set; }

        public ReplayerNavigationViewModel(IReplayerHandNavigationStateProvider handStateProvider,
            IReplayerHandNavigationObserver handObserver,
            IReplayerHandListNavigationStateProvider handListStateProvider,
            IReplayerHandListNavigationObserver handListObserver)
        {
            _handStateProvider = handStateProvider;
            _handObserver = handObserver;
            _handListStateProvider = handListStateProvider;
            _handListObserver = handListObserver;

            NextActionCommand = new RelayCommand(OnNextAction, CanNextAction);
            PreviousActionCommand = new RelayCommand(OnPreviousAction, CanPreviousAction);
            // The street to switch to arrives as the command parameter.
            SwitchStreetCommand = new RelayCommand<Streets>(OnSwitchStreet, CanSwitchStreetHandler);
            SkipToEndCommand = new RelayCommand(OnSkipToEnd, CanSkipToEnd);
            PlayCommand = new RelayCommand(OnPlay, CanPlay);
            ResetCommand = new RelayCommand(OnReset, CanReset);
            StopCommand = new RelayCommand(OnStop, CanStop);
            // Without a hand-list state provider, NextHandCommand and PreviousHandCommand stay
            // null and ShowHandListNavigation stays false.
            if (_handListStateProvider != null)
            {
                ShowHandListNavigation = true;
                NextHandCommand = new RelayCommand(OnNextHand, CanNextHand);
                PreviousHandCommand = new RelayCommand(OnPreviousHand, CanPreviousHand);
            }
        }

        private void OnSwitchStreet(Streets value)
        {
            CurrentStreet = value;
            _handObserver.OnSwitchStreet(value);
        }

        /// <summary>
        /// Later commands and timer ticks go to the new observer; returns this for chaining.
        /// </summary>
        public ReplayerNavigationViewModel OnHandNavigationObserverChanged(IReplayerHandNavigationObserver observer)
        {
            _handObserver = observer;
            return this;
        }
        /// <summary>
        /// The new provider must be non-null, because its CurrentStreet is read at once to keep the
        /// bound street in sync.
        /// </summary>
        public ReplayerNavigationViewModel OnHandNavigationStateProviderChanged(IReplayerHandNavigationStateProvider state)
        {
            _handStateProvider = state;
            CurrentStreet = _handStateProvider.CurrentStreet;
            return this;
        }

        public void OnPlay()
        {
            // Prevents a second timer from starting while one is running.
            if (IsPlaying)
                return;

            // At the end of a hand, Play rewinds first so playback starts from the beginning.
            if (!_handStateProvider.IsNextActionAvailable)
                _handObserver.OnReset();

            IsPlaying = true;

            // The interval is read from config on every Play, so a changed setting applies from
            // the next Play.
            _timer = new DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(Config.ConfigReplayer.I.AutoPlayActionIntervalMs)
            };

            _timer.Tick += Timer_Tick;
            _timer.Start();
        }

        public void OnStop()
        {
            if (!IsPlaying)
                return;

            _timer?.Stop();
            IsPlaying = false;
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Once no next action is left, this tick stops playback without advancing.
            if (!_handStateProvider.IsNextActionAvailable)
            {
                _timer.Stop();
                IsPlaying = false;
            }
            else
            {
                _handObserver.OnNextAction();
            }

            // Timer-driven changes do not come from user input, so WPF is asked to re-evaluate
            // CanExecute and refresh the Play and Stop buttons.
            CommandManager.InvalidateRequerySuggested();
        }

        void OnNextAction()
        {
            // Stops auto-play so the manual step does not compete with timer ticks.
            OnStop();
            _handObserver.OnNextAction();
        }
        bool CanNextAction()
        {
            return _handStateProvider.IsNextActionAvailable;
        }

        void OnPreviousAction()
        {
            OnStop();
            _handObserver.OnPreviousAction();
        }
        bool CanPreviousAction()
        {
            return _handStateProvider.IsPreviousActionAvailable;
        }

        /// <summary>
        /// Relies on Streets values being ordered, so streets past the hand's last street are
        /// disabled.
        /// </summary>
        bool CanSwitchStreetHandler(Streets s)
        {
            return _handStateProvider.LastStreet >= s;
        }

        /// <summary>
        /// Unlike stepping, this does not stop auto-play; if no next action remains, the next tick
        /// ends it.
        /// </summary>
        void OnSkipToEnd()
        {
            _handObserver.OnSkipToEnd();
        }
        bool CanSkipToEnd()
        {
            return _handStateProvider.IsNextActionAvailable;
        }

        bool CanPlay()
        {
            return !IsPlaying;
        }
        void OnReset()
        {
            _handObserver.OnReset();
        }
        /// <summary>
        /// Disabled while playing and when the hand is already at its start.
        /// </summary>
        bool CanReset()
        {
            return !IsPlaying && _handStateProvider.IsPreviousActionAvailable;
        }
        bool CanStop()
        {
            return IsPlaying;
        }

        void OnNextHand()
        {
            _handListObserver.OnNextHand();
        }
        bool CanNextHand()
        {
            return _handListStateProvider.IsNextHandAvailable;
        }
        void OnPreviousHand()
        {
            _handListObserver.OnPreviousHand();
        }
        bool CanPreviousHand()
        {
            return _handListStateProvider.IsPreviousHandAvailable;
        }
    }
}
