using Common;

namespace ZenreVex.Config
{
    /// <summary>
    /// Edits the general HUD settings.
    /// </summary>
    public class ConfigHudGeneralViewModel : ConfigViewModelBase<ConfigHudGeneral>
    {
        private bool hideHudIfFolded;
        private bool hideHudIfHeroFolded;
        private bool disablePopups;
        private bool showLastShowdown;
        private bool updateOnTheFly;
        private bool isHudLocked;
        private bool enabledAutoHud;
        private bool enableHudScaling;
        private double minHudScaleRatio;
        private double hudAreaGapX;
        private double hudAreaGapY;
        private bool customGapBetweenStats;
        private double gapBetweenStatsY;
        private bool disableHudIntegrationUpdates;

        public ConfigHudGeneralViewModel(ConfigHudGeneral model, bool setModel = true, object parent = null) : base(model, setModel, parent) { }

        public override void SetModel(ConfigHudGeneral model)
        {
            HideHudIfFolded = model.HideHudIfFolded;
            HideHudIfHeroFolded = model.HideHudIfHeroFolded;
            DisablePopups = model.DisablePopups;
            ShowLastShowdown = model.ShowLastShowdown;
            UpdateOnTheFly = model.UpdateOnTheFly;
            IsHudLocked = model.IsHudLocked;
            EnabledAutoHud = model.EnabledAutoHud;
            EnableHudScaling = model.EnableHudScaling;
            MinHudScaleRatio = model.MinHudScaleRatio;
            HudAreaGapX = model.HudAreaGapX;
            HudAreaGapY = model.HudAreaGapY;
            CustomGapBetweenStats = model.CustomGapBetweenStats;
            GapBetweenStatsY = model.GapBetweenStatsY;
            DisableHudIntegrationUpdates = model.DisableHudIntegrationUpdates;
        }

        public override ConfigHudGeneral GetModel(ConfigHudGeneral model)
        {
            model.HideHudIfFolded = HideHudIfFolded;
            model.HideHudIfHeroFolded = HideHudIfHeroFolded;
            model.DisablePopups = DisablePopups;
            model.ShowLastShowdown = ShowLastShowdown;
            model.UpdateOnTheFly = UpdateOnTheFly;
            model.IsHudLocked = IsHudLocked;
            model.EnabledAutoHud = EnabledAutoHud;
            model.EnableHudScaling = EnableHudScaling;
            model.MinHudScaleRatio = MinHudScaleRatio;
            model.HudAreaGapX = HudAreaGapX;
            model.HudAreaGapY = HudAreaGapY;
            model.CustomGapBetweenStats = CustomGapBetweenStats;
            model.GapBetweenStatsY = GapBetweenStatsY;
            model.DisableHudIntegrationUpdates = DisableHudIntegrationUpdates;
            return model;
        }

        public bool HideHudIfFolded { get => hideHudIfFolded; set { hideHudIfFolded = value; RaisePropertyChanged(nameof(HideHudIfFolded)); } }
        public bool HideHudIfHeroFolded { get => hideHudIfHeroFolded; set { hideHudIfHeroFolded = value; RaisePropertyChanged(nameof(HideHudIfHeroFolded)); } }
        public bool DisablePopups { get => disablePopups; set { disablePopups = value; RaisePropertyChanged(nameof(DisablePopups)); } }
        public bool ShowLastShowdown { get => showLastShowdown; set { showLastShowdown = value; RaisePropertyChanged(nameof(ShowLastShowdown)); } }
        public bool UpdateOnTheFly { get => updateOnTheFly; set { updateOnTheFly = value; RaisePropertyChanged(nameof(UpdateOnTheFly)); } }
        public bool IsHudLocked { get => isHudLocked; set { isHudLocked = value; RaisePropertyChanged(nameof(IsHudLocked)); } }
        public bool EnabledAutoHud { get => enabledAutoHud; set { enabledAutoHud = value; RaisePropertyChanged(nameof(EnabledAutoHud)); } }
        public bool EnableHudScaling { get => enableHudScaling; set { enableHudScaling = value; RaisePropertyChanged(nameof(EnableHudScaling)); } }
        public double MinHudScaleRatio { get => minHudScaleRatio; set { minHudScaleRatio = value; RaisePropertyChanged(nameof(MinHudScaleRatio)); } }
        public double HudAreaGapX { get => hudAreaGapX; set { hudAreaGapX = value; RaisePropertyChanged(nameof(HudAreaGapX)); } }
        public double HudAreaGapY { get => hudAreaGapY; set { hudAreaGapY = value; RaisePropertyChanged(nameof(HudAreaGapY)); } }
        public bool CustomGapBetweenStats { get => customGapBetweenStats; set { customGapBetweenStats = value; RaisePropertyChanged(nameof(CustomGapBetweenStats)); } }
        public double GapBetweenStatsY { get => gapBetweenStatsY; set { gapBetweenStatsY = value; RaisePropertyChanged(nameof(GapBetweenStatsY)); } }
        public bool DisableHudIntegrationUpdates { get => disableHudIntegrationUpdates; set { disableHudIntegrationUpdates = value; RaisePropertyChanged(nameof(DisableHudIntegrationUpdates)); } }
    }
}
