/*
 * Bindable editor for the replayer settings. SetModel copies six values from a ConfigReplayer into
 * properties that raise PropertyChanged, and GetModel writes them back into the given model and
 * returns that same instance.
 */
using Common;

namespace ZenreVex.Config
{
    public class ConfigReplayerViewModel : ConfigViewModelBase<ConfigReplayer>
    {
        /// <summary>
        /// The arguments are passed unchanged to ConfigViewModelBase.
        /// </summary>
        public ConfigReplayerViewModel(ConfigReplayer model, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        {
        }

        /// <summary>
        /// SetModel and GetModel must list the same properties; a property copied in only one of
        /// them would be shown but not saved, or saved but not shown.
        /// </summary>
        public override void SetModel(ConfigReplayer model)
        {
            ShowOpponentsCards = model.ShowOpponentsCards;
            ShowBbsInsteadOfAmounts = model.ShowBbsInsteadOfAmounts;
            AutoPlayActionIntervalMs = model.AutoPlayActionIntervalMs;
            ShowHerosCards = model.ShowHerosCards;
            SynscronizeHUDWithRealGame = model.SynscronizeHUDWithRealGame;
            ReplayerAlwaysOnTop = model.ReplayerAlwaysOnTop;
        }

        public override ConfigReplayer GetModel(ConfigReplayer model)
        {
            model.ShowOpponentsCards = ShowOpponentsCards;
            model.ShowBbsInsteadOfAmounts = ShowBbsInsteadOfAmounts;
            model.AutoPlayActionIntervalMs = AutoPlayActionIntervalMs;
            model.ShowHerosCards = ShowHerosCards;
            model.SynscronizeHUDWithRealGame = SynscronizeHUDWithRealGame;
            model.ReplayerAlwaysOnTop = ReplayerAlwaysOnTop;

            return model;
        }

        /// <summary>
        /// Each setter raises PropertyChanged on every assignment, even with an unchanged value.
        /// </summary>
        private bool _ShowOpponentsCards;
        public bool ShowOpponentsCards
        {
            get { return _ShowOpponentsCards; }
            set { _ShowOpponentsCards = value; RaisePropertyChanged("ShowOpponentsCards"); }
        }
        private bool _ShowHerosCards;
        public bool ShowHerosCards
        {
            get { return _ShowHerosCards; }
            set { _ShowHerosCards = value; RaisePropertyChanged("ShowHerosCards"); }
        }

        private bool _ShowBbsInsteadOfAmounts;
        public bool ShowBbsInsteadOfAmounts
        {
            get { return _ShowBbsInsteadOfAmounts; }
            set { _ShowBbsInsteadOfAmounts = value; RaisePropertyChanged("ShowBbsInsteadOfAmounts"); }
        }

        /// <summary>
        /// No range check is made here; any int, including zero or a negative value, is stored and
        /// written back as entered.
        /// </summary>
        private int _AutoPlayActionIntervalMs;
        public int AutoPlayActionIntervalMs
        {
            get { return _AutoPlayActionIntervalMs; }
            set { _AutoPlayActionIntervalMs = value; RaisePropertyChanged("AutoPlayActionIntervalMs"); }
        }

        /// <summary>
        /// The name SynscronizeHUDWithRealGame must match the ConfigReplayer member and the binding
        /// paths as spelled, since PropertyChanged uses this literal name.
        /// </summary>
        private bool _SynscronizeHUDWithRealGame;
        public bool SynscronizeHUDWithRealGame
        {
            get { return _SynscronizeHUDWithRealGame; }
            set { _SynscronizeHUDWithRealGame = value; RaisePropertyChanged("SynscronizeHUDWithRealGame"); }
        }

        private bool _ReplayerAlwaysOnTop;
        public bool ReplayerAlwaysOnTop
        {
            get { return _ReplayerAlwaysOnTop; }
            set { _ReplayerAlwaysOnTop = value; RaisePropertyChanged("ReplayerAlwaysOnTop"); }
        }
    }
}
