using System;
using Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The hand chart settings shown in its window; each change is written to the config, saved,
    /// and announced through Changed.
    /// </summary>
    public class ConfigHandPlotViewModel : ViewModelBase<ConfigHandPlot>
    {
        public event Action Changed;

        private bool showStats;
        private bool showBetSizings;
        private bool amountsInBigBlinds;
        private bool hideNicknames;

        public ConfigHandPlotViewModel(ConfigHandPlot model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

        public override void SetModel(ConfigHandPlot model)
        {
            base.SetModel(model);
            showStats = model.ShowStats;
            showBetSizings = model.ShowBetSizings;
            amountsInBigBlinds = model.AmountsInBigBlinds;
            hideNicknames = model.HideNicknames;
        }

        public override ConfigHandPlot GetModel(ConfigHandPlot model)
        {
            model.ShowStats = ShowStats;
            model.ShowBetSizings = ShowBetSizings;
            model.AmountsInBigBlinds = AmountsInBigBlinds;
            model.HideNicknames = HideNicknames;
            return model;
        }

        public bool ShowStats
        {
            get => showStats;
            set => Set(ref showStats, value, nameof(ShowStats));
        }

        public bool ShowBetSizings
        {
            get => showBetSizings;
            set => Set(ref showBetSizings, value, nameof(ShowBetSizings));
        }

        public bool AmountsInBigBlinds
        {
            get => amountsInBigBlinds;
            set => Set(ref amountsInBigBlinds, value, nameof(AmountsInBigBlinds));
        }

        public bool HideNicknames
        {
            get => hideNicknames;
            set => Set(ref hideNicknames, value, nameof(HideNicknames));
        }

        private void Set(ref bool field, bool value, string propertyName)
        {
            if (field == value)
                return;
            field = value;
            RaisePropertyChanged(propertyName);
            GetModel().Save();
            Changed?.Invoke();
        }
    }
}
