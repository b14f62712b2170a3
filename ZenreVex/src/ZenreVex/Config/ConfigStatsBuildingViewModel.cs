using Common;

namespace ZenreVex.Config
{
    /// <summary>
    /// Edits the stats-building settings shown on the auto-built page.
    /// </summary>
    public class ConfigStatsBuildingViewModel : ConfigViewModelBase<ConfigStatsBuilding>
    {
        private bool autoHeroIsFishOr1RegLeft;
        private int maxBreakDuringSessionMin;
        private bool excludePlayMoneyHandsFromStats;

        public ConfigStatsBuildingViewModel(ConfigStatsBuilding model, bool setModel = true, object parent = null) : base(model, setModel, parent) { }

        public override void SetModel(ConfigStatsBuilding model)
        {
            AutoHeroIsFishOr1RegLeft = model.AutoHeroIsFishOr1RegLeft;
            MaxBreakDuringSessionMin = model.MaxBreakDuringSessionMin;
            ExcludePlayMoneyHandsFromStats = model.ExcludePlayMoneyHandsFromStats;
        }

        public override ConfigStatsBuilding GetModel(ConfigStatsBuilding model)
        {
            model.AutoHeroIsFishOr1RegLeft = AutoHeroIsFishOr1RegLeft;
            model.MaxBreakDuringSessionMin = MaxBreakDuringSessionMin;
            model.ExcludePlayMoneyHandsFromStats = ExcludePlayMoneyHandsFromStats;
            return model;
        }

        public bool AutoHeroIsFishOr1RegLeft { get => autoHeroIsFishOr1RegLeft; set { autoHeroIsFishOr1RegLeft = value; RaisePropertyChanged(nameof(AutoHeroIsFishOr1RegLeft)); } }
        public int MaxBreakDuringSessionMin { get => maxBreakDuringSessionMin; set { maxBreakDuringSessionMin = value; RaisePropertyChanged(nameof(MaxBreakDuringSessionMin)); } }
        public bool ExcludePlayMoneyHandsFromStats { get => excludePlayMoneyHandsFromStats; set { excludePlayMoneyHandsFromStats = value; RaisePropertyChanged(nameof(ExcludePlayMoneyHandsFromStats)); } }
    }
}
