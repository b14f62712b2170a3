using Common;

namespace ZenreVex.Config
{
    /// <summary>
    /// Edits the stats popup settings: opening on click and the hover delays.
    /// </summary>
    public class ConfigStatsPopupGeneralViewModel : ConfigViewModelBase<ConfigStatsPopupGeneral>
    {
        private bool openAssignedPopupOnMouseClick;
        private bool hideDefaultPopupIfAssigned;
        private int statsPopupOnHoverDelayInHud;
        private int statsPopupOnHoverDelayInPopup;

        public ConfigStatsPopupGeneralViewModel(ConfigStatsPopupGeneral model, bool setModel = true, object parent = null) : base(model, setModel, parent) { }

        public override void SetModel(ConfigStatsPopupGeneral model)
        {
            OpenAssignedPopupOnMouseClick = model.OpenAssignedPopupOnMouseClick;
            HideDefaultPopupIfAssigned = model.HideDefaultPopupIfAssigned;
            StatsPopupOnHoverDelayInHud = model.StatsPopupOnHoverDelayInHud;
            StatsPopupOnHoverDelayInPopup = model.StatsPopupOnHoverDelayInPopup;
        }

        public override ConfigStatsPopupGeneral GetModel(ConfigStatsPopupGeneral model)
        {
            model.OpenAssignedPopupOnMouseClick = OpenAssignedPopupOnMouseClick;
            model.HideDefaultPopupIfAssigned = HideDefaultPopupIfAssigned;
            model.StatsPopupOnHoverDelayInHud = StatsPopupOnHoverDelayInHud;
            model.StatsPopupOnHoverDelayInPopup = StatsPopupOnHoverDelayInPopup;
            return model;
        }

        public bool OpenAssignedPopupOnMouseClick { get => openAssignedPopupOnMouseClick; set { openAssignedPopupOnMouseClick = value; RaisePropertyChanged(nameof(OpenAssignedPopupOnMouseClick)); } }
        public bool HideDefaultPopupIfAssigned { get => hideDefaultPopupIfAssigned; set { hideDefaultPopupIfAssigned = value; RaisePropertyChanged(nameof(HideDefaultPopupIfAssigned)); } }
        public int StatsPopupOnHoverDelayInHud { get => statsPopupOnHoverDelayInHud; set { statsPopupOnHoverDelayInHud = value; RaisePropertyChanged(nameof(StatsPopupOnHoverDelayInHud)); } }
        public int StatsPopupOnHoverDelayInPopup { get => statsPopupOnHoverDelayInPopup; set { statsPopupOnHoverDelayInPopup = value; RaisePropertyChanged(nameof(StatsPopupOnHoverDelayInPopup)); } }
    }
}
