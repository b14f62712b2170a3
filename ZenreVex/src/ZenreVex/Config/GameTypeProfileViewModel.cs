/*
 * Edits one game type profile: its name, its game type range, a popup profile, a default HUD
 * profile and two nested option view models. The lists of popups and HUDs to choose from are
 * filled when the object is built. They are refilled whenever the event aggregator reports that a
 * popup or HUD profile was created, cloned, saved or deleted, so the choices follow changes made
 * elsewhere. GetModel turns the chosen profiles back into ids and asks each nested view model for
 * its own model.
 */
using System.Collections.ObjectModel;
using Common;
using static Common.Workflow;
using CalsaLia.Views.Config.GameTypes;
using ZenreVex.Common;
using ZenreVex.Config.GameTypes;
using ZenreVex.Model;
using dalbeRel;

namespace ZenreVex.Config
{
    public partial class GameTypeProfileViewModel : ViewModelBase<GameTypeProfile>
    {
        private GameTypesRangeViewModel _gameTypesRange;
        private string _name;
        private PopupProfile _popupProfile;
        private HudProfile _defaultHudProfile;
        private ObservableCollection<PopupProfile> _availablePopups;
        private ObservableCollection<HudProfile> _availableHuds;
        private FishRegOptionViewModel _fishRegOption;
        private HudProfileHotKeyOptionsViewModel _hudProfileHotKeyOptions;

        public GameTypeProfileViewModel(GameTypeProfile model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
            // The choice lists are filled before the subscriptions below, so they are already
            // populated when the first change event can arrive.
            UpdateAvailableHuds();
            UpdateAvailablePopups();

            // Each event maps to one of two handler overloads: the one taking
            // MultiEntityClonedEventArgs when the event delivers that type, otherwise the one
            // taking the profile itself. Every handler ignores its argument and rebuilds the whole
            // list.
            EventAggregator.GetEvent<MultiEntityCreated<PopupProfile>>().Subscribe(EventAggregator_OnPopupChanged);
            EventAggregator.GetEvent<MultiEntityCloned<PopupProfile>>().Subscribe(EventAggregator_OnPopupChanged);
            EventAggregator.GetEvent<MultiEntitySaved<PopupProfile>>().Subscribe(EventAggregator_OnPopupChanged);
            EventAggregator.GetEvent<MultiEntityDeleted<PopupProfile>>().Subscribe(EventAggregator_OnPopupChanged);

            EventAggregator.GetEvent<MultiEntityCreated<HudProfile>>().Subscribe(EventAggregator_OnHudChanged);
            EventAggregator.GetEvent<MultiEntityCloned<HudProfile>>().Subscribe(EventAggregator_OnHudChanged);
            EventAggregator.GetEvent<MultiEntitySaved<HudProfile>>().Subscribe(EventAggregator_OnHudChanged);
            EventAggregator.GetEvent<MultiEntityDeleted<HudProfile>>().Subscribe(EventAggregator_OnHudChanged);
        }


        /// <summary>
        /// Stores ids, not objects, for the selected profiles. A null popup or default HUD becomes
        /// id 0; for example, with no popup chosen, PopupProfileId is written as 0. The nested
        /// range, fish option and hotkey view models must be set, as each of them is asked for its
        /// own model.
        /// </summary>
        public override GameTypeProfile GetModel(GameTypeProfile model)
        {
            model.GameTypesRange = GameTypesRange.GetModel();
            model.Name = Name;
            model.PopupProfileId = PopupProfile?.Id ?? 0;
            model.DefaultHudProfileId = DefaultHudProfile?.Id ?? 0;
            model.FishRegOption = FishRegOption.GetModel();
            model.HudProfileHotKeyOptions = HudProfileHotKeyOptions.GetModel();
            return model;
        }

        public GameTypesRangeViewModel GameTypesRange
        {
            get { return _gameTypesRange; }
            set
            {
                _gameTypesRange = value;
                RaisePropertyChanged("GameType");
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        public PopupProfile PopupProfile
        {
            get { return _popupProfile; }
            set
            {
                _popupProfile = value;
                RaisePropertyChanged(nameof(PopupProfile));
            }
        }


        public HudProfile DefaultHudProfile
        {
            get { return _defaultHudProfile; }
            set
            {
                _defaultHudProfile = value;
                RaisePropertyChanged(nameof(DefaultHudProfile));
            }
        }

        public ObservableCollection<PopupProfile> AvailablePopups
        {
            get { return _availablePopups; }
            set
            {
                _availablePopups = value;
                RaisePropertyChanged(nameof(AvailablePopups));
            }
        }

        public ObservableCollection<HudProfile> AvailableHuds
        {
            get { return _availableHuds; }
            set
            {
                _availableHuds = value;
                RaisePropertyChanged(nameof(AvailableHuds));
            }
        }

        public FishRegOptionViewModel FishRegOption
        {
            get { return _fishRegOption; }
            set
            {
                _fishRegOption = value;
                RaisePropertyChanged(nameof(FishRegOption));
            }
        }

        public HudProfileHotKeyOptionsViewModel HudProfileHotKeyOptions
        {
            get { return _hudProfileHotKeyOptions; }
            set
            {
                _hudProfileHotKeyOptions = value;
                RaisePropertyChanged(nameof(HudProfileHotKeyOptions));
            }
        }

        /// <summary>
        /// Both overloads share this name so one method group can be passed to every Subscribe
        /// call; the compiler picks the overload that matches each event's payload type.
        /// </summary>
        private void EventAggregator_OnPopupChanged(PopupProfile h)
        {
            UpdateAvailablePopups();
        }

        private void EventAggregator_OnPopupChanged(MultiEntityClonedEventArgs<PopupProfile> h)
        {
            UpdateAvailablePopups();
        }
      
        private void EventAggregator_OnHudChanged(HudProfile h)
        {
            UpdateAvailableHuds();
        }

        private void EventAggregator_OnHudChanged(MultiEntityClonedEventArgs<HudProfile> h)
        {
            UpdateAvailableHuds();
        }


    }
}
