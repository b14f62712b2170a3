/*
 * Coordinates the replayer: it chooses which hand is shown, owns the hand list and the playback
 * navigation, and keeps the card-visibility and profile settings in sync with the saved config.
 * Hand view models come from a cache keyed by HandRecord, so going back to a hand from the list
 * returns the same instance. Setting changes and profile switches drop that hand's cache entry and
 * build a fresh one. A hand-list selection, a pasted custom hand history, a setting change or a
 * profile switch each ends by assigning CurrentHand. That assignment pushes the hand to Navigation
 * and to CurrentHandChanged subscribers, and rebuilds Title.
 */
using Common;
using Gurock.SmartInspect;
using HandModels;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataView;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ZenreVex.PopupHudEditor;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace ZenreVex.Replayer
{
    public class ReplayerViewModel : ObservableObject
    {
        readonly ReplayerViewProps viewProps;

        public List<HandIdViewProps> Hands;

        public event Action<ReplayerHandViewModel> CurrentHandChanged = delegate { };


        /// <summary>
        /// Entries are removed only by GetHandViewModelRecached, so the cache holds one view model
        /// per distinct hand shown in this window.
        /// </summary>
        Dictionary<HandRecord, ReplayerHandViewModel> _handToReplayerHandViewModelCache = new Dictionary<HandRecord, ReplayerHandViewModel>();

        public ReplayerViewModel(ReplayerViewProps props)
        {
            viewProps = props;
            // Validation runs before any other part of props is read.
            props.Validate();

            Hands = props.Context.Hands;

            // CurrentHand is assigned while Navigation is still null, so the setter only raises
            // events and sets Title; navigation is wired when it is constructed below.
            CurrentHand = GetHandViewModel(props.CurrentHand.Hand, props.CurrentHand.ProvidePlayerInFocus());

            AvailableProfiles = ReplayerProfileRepository.Profiles;
            CurrentReplayerProfile = ConfigReplayer.I.GetReplayerProfile(props.CurrentHand.Hand.GetRoom());
            // The backing fields are set directly so the setters' config save and hand rebuild do
            // not run during construction.
            _showOpponentsCards = ConfigReplayer.I.ShowOpponentsCards;
            _showHerosCards = ConfigReplayer.I.ShowHerosCards;

            if (props.Options.ShowHandList && Hands != null)
            {
                // When the context has no loaded hands, the list starts with only the current hand
                // marked as loaded.
                HandList = new ReplayerHandListViewModel(
                    Hands,
                    props.CurrentHand.Hand.HandId,
                    props.Context.LoadedHands ?? new List<HandViewProps> { props.CurrentHand },
                    props.CurrentHand.Hand
                );

                HandList.SelectedHandChanged += HandList_SelectedHandChanged;
            }

            // The current hand acts as both navigation observer and state provider, and the hand
            // list fills both roles as well; HandList is null when the list is hidden or Hands is
            // null.
            Navigation = new ReplayerNavigationViewModel(CurrentHand, CurrentHand, HandList, HandList);

            // AutoPlay can only start once Navigation exists, because PlayCommand belongs to it.
            if (props.Options.AutoPlay)
                Navigation.PlayCommand.Execute(null);

            ShowNavigation = props.Options.ShowNavigation;
            ShowHandList = props.Options.ShowHandList;

            SwitchProfileCommand = new RelayCommand<ReplayerProfile>(SwitchProfile, SwitchProfileCanExecute);
        }

        private List<ReplayerProfile> _availableProfiles;

        public List<ReplayerProfile> AvailableProfiles
        {
            get { return _availableProfiles; }
            set { _availableProfiles = value; }
        }
        private bool _showNavigation;

        public bool ShowNavigation
        {
            get { return _showNavigation; }
            set { _showNavigation = value; }
        }
        private bool _showHandList;

        public bool ShowHandList
        {
            get { return _showHandList; }
            set { _showHandList = value; }
        }
        private ReplayerNavigationViewModel _navigation;

        public ReplayerNavigationViewModel Navigation
        {
            get { return _navigation; }
            set { _navigation = value; RaisePropertyChanged("Navigation"); }
        }
        private ReplayerHandListViewModel _handList;

        public ReplayerHandListViewModel HandList
        {
            get { return _handList; }
            set { _handList = value; RaisePropertyChanged("HandList"); }
        }
        private ReplayerHandViewModel _currentHand;

        public ReplayerHandViewModel CurrentHand
        {
            get { return _currentHand; }
            set
            {
                // This compares references: assigning the same view model again does nothing,
                // while a rebuilt view model for the same hand counts as a change.
                var currentHandChanged = _currentHand != value;
                _currentHand = value;

                if (currentHandChanged)
                {
                    // Navigation is null only during the constructor's first assignment.
                    if (Navigation != null)
                        Navigation
                            .OnHandNavigationObserverChanged(value)
                            .OnHandNavigationStateProviderChanged(value);

                    CurrentHandChanged(value);

                    // Example: room R with hand id 123 gives "R <gametype> - 123 - <date>"; a hand
                    // id of 0 leaves out the id segment.
                    Title = $"{value.Hand.Room} {value.Hand.GetGametypeName()}{(value.Hand.HandId == 0 ? "" : " - " + value.Hand.HandId)} - {value.Hand.DatePlayed}";

                    if (!string.IsNullOrWhiteSpace(value.NicknameOnPrefferedSeat))
                        Title += " - " + value.NicknameOnPrefferedSeat;

                    RaisePropertyChanged("CurrentHand");

                    LogSessions.Replayer.LogMessage("CurrentHand changed. CurrentHand=\n" + CurrentHand?.Hand?._handHistory);

                    if (_currentHand == null)
                    {
                        LogSessions.Replayer.LogError("CurrentHand becomes null");
                    }
                }
            }
        }
        private bool _showHerosCards;

        public bool ShowHerosCards
        {
            get { return _showHerosCards; }
            set
            {
                // The new value is saved to config first, and then the current hand is rebuilt so
                // that a new view model is created while the new setting is in effect.
                if (_showHerosCards != value)
                {
                    _showHerosCards = value;
                    ConfigReplayer.I.ShowHerosCards = value;
                    ConfigReplayer.I.Save();

                    rebuildCurrentHand();
                    RaisePropertyChanged("ShowHerosCards");
                }
            }
        }
        private bool _showOpponentsCards;

        public bool ShowOpponentsCards
        {
            get { return _showOpponentsCards; }
            set
            {
                // Same flow as ShowHerosCards: save the value, rebuild the hand, then notify.
                if (_showOpponentsCards != value)
                {
                    _showOpponentsCards = value;
                    ConfigReplayer.I.ShowOpponentsCards = value;
                    ConfigReplayer.I.Save();

                    rebuildCurrentHand();
                    RaisePropertyChanged("ShowOpponentsCards");
                }
            }
        }

        private string _title;

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                RaisePropertyChanged("Title");
            }
        }

        public ReplayerProfile CurrentReplayerProfile { get; set; }

        public RelayCommand<ReplayerProfile> SwitchProfileCommand { get; set; }

        public ICommand SetHandCommand
            => new RelayCommand(setHand);

        /// <summary>
        /// Hand setter button event handler
        /// Replay custom Hand History
        /// </summary>
        private void setHand()
        {
            // The dialog is prefilled with the last hand history entered here, which is kept in
            // ConfigPopupHudEditor.
            var text = new DialogService().ShowDialog<string>(
                new HandHistoryDialogViewModel
                {
                    HandHistory = ConfigPopupHudEditor.Instance.PreviewedHandHistory,
                },
                new OkCancelDialogView(new HandHistoryDialogView()),
                null
            );

            if (!string.IsNullOrWhiteSpace(text))
            {
                LogSessions.Replayer.LogMessage($"Switching to CUSTOM HH \n{text}");
                var hand = HandRecord.Create(text, null, null, null, false);
                // If parsing gives null, the current hand stays and the text is not saved.
                if (hand != null)
                {
                    // Hands is cleared because the pasted hand is not part of the loaded context.
                    // Its view model is built directly, outside the cache, with the hero's
                    // nickname as the preferred-seat player.
                    Hands = null;
                    CurrentHand = new ReplayerHandViewModel(hand, hand.Hero?.Nickname, viewProps.Options.IsMini);
                    ConfigPopupHudEditor.Instance.PreviewedHandHistory = text;
                    ConfigPopupHudEditor.Instance.Save();
                }
            }
            else
            {
                // Blank input is also stored, so the next dialog opens with it.
                ConfigPopupHudEditor.Instance.PreviewedHandHistory = text;
                ConfigPopupHudEditor.Instance.Save();
            }
        }

        private void rebuildCurrentHand()
        {
            if (CurrentHand != null)
            {
                // The state index is read before CurrentHand is replaced, so the rebuilt hand can
                // reopen at the same action.
                var stateIndex = CurrentHand.CurrentHandStateIndex;

                // Playback is stopped before the view model is swapped.
                Navigation?.OnStop();

                CurrentHand = GetHandViewModelRecached(CurrentHand.Hand, CurrentHand.NicknameOnPrefferedSeat);
                // The saved index is valid here because the rebuild uses the same HandRecord the
                // index came from.
                CurrentHand.SetHandState(CurrentHand.HandStates[stateIndex], false);

                // The new instance is told about the replayer size after its state has been set.
                CurrentHand.OnReplayerSizeChanged();
            }
        }

        private void HandList_SelectedHandChanged(ReplayerHandListItem item)
        {
            // A list selection reuses the hand's cached view model when one exists, and uses the
            // item's focused player if there is one.
            CurrentHand = GetHandViewModel(item.Hand, item.FocusedPlayer?.Nickname);
        }

        public void OnReplayerClosed()
        {
            Navigation?.OnStop();
        }

        public ReplayerHandViewModel GetHandViewModelRecached(HandRecord hand, string playerOnPreferredSeat)
        {
            // Removing the entry forces GetHandViewModel to construct a new view model under the
            // current settings.
            _handToReplayerHandViewModelCache.RemoveIfExists(hand);

            return GetHandViewModel(hand, playerOnPreferredSeat);
        }

        public ReplayerHandViewModel GetHandViewModel(HandRecord hand, string playerOnPreferredSeat)
        {
            // A cache hit ignores playerOnPreferredSeat, so a cached hand keeps the seat it was
            // first built with.
            if (_handToReplayerHandViewModelCache.ContainsKey(hand))
                return _handToReplayerHandViewModelCache[hand];

            var vm = new ReplayerHandViewModel(hand, playerOnPreferredSeat, viewProps.Options.IsMini);

            _handToReplayerHandViewModelCache.Add(hand, vm);

            return vm;
        }

        private void SwitchProfile(ReplayerProfile profile)
        {
            if (CurrentReplayerProfile != profile)
            {
                LogSessions.UserActions.LogMessage("Replayer: Switch profile. profile.RootDir = " + profile.RootDir);
                CurrentReplayerProfile = profile;
                // The profile choice is stored per room of the current hand, so other rooms keep
                // their own profile.
                ConfigReplayer.I.ReplayersForRooms.AddOrSet(CurrentHand.Hand.GetRoom(), profile.RootDir);
                ConfigReplayer.I.Save();
                // The hand is rebuilt so the new profile applies; unlike rebuildCurrentHand, this
                // does not restore the playback position.
                CurrentHand = GetHandViewModelRecached(CurrentHand.Hand, CurrentHand.NicknameOnPrefferedSeat);
            }
        }

        private bool SwitchProfileCanExecute(ReplayerProfile profile)
        {
            // Disables the command for the profile already in use, matching the guard in
            // SwitchProfile.
            return profile != CurrentReplayerProfile;
        }
    }
}
