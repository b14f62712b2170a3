using System.Collections.Generic;
using Common;

namespace ZenreVex.Config
{
    /// <summary>
    /// Edits the postflop diagram settings shown on the auto-built page and the filter groups
    /// chosen per street for Hold'em and Omaha. The lists are copied and written back by GetModel.
    /// </summary>
    public class ConfigPostflopDiagramViewModel : ConfigViewModelBase<ConfigPostflopDiagram>
    {
        private bool isVertical;
        private bool showPercents;
        private bool showHandsCount;
        private bool showWeakHandsPercent;
        private bool indicatorsHasEqualSizes;
        private bool divideValuesByWtsd;
        private double handsCountFontSize;
        private double weakHandsPercentFontSize;
        private bool excludeIfFacedRaiseOrBetInRangeResearch;
        private bool excludeIfFacedRaiseOrBetInHudPopups;
        private int minHeightPerCellInHud;
        private int minHeightPerCellInPopup;
        private List<int> flopGroups;
        private List<int> turnGroups;
        private List<int> riverGroups;
        private List<int> flopGroupsOmaha;
        private List<int> turnGroupsOmaha;
        private List<int> riverGroupsOmaha;

        public ConfigPostflopDiagramViewModel(ConfigPostflopDiagram model, bool setModel = true, object parent = null) : base(model, setModel, parent) { }

        public override void SetModel(ConfigPostflopDiagram model)
        {
            IsVertical = model.IsVertical;
            ShowPercents = model.ShowPercents;
            ShowHandsCount = model.ShowHandsCount;
            ShowWeakHandsPercent = model.ShowWeakHandsPercent;
            IndicatorsHasEqualSizes = model.IndicatorsHasEqualSizes;
            DivideValuesByWtsd = model.DivideValuesByWtsd;
            HandsCountFontSize = model.HandsCountFontSize;
            WeakHandsPercentFontSize = model.WeakHandsPercentFontSize;
            ExcludeIfFacedRaiseOrBetInRangeResearch = model.ExcludeIfFacedRaiseOrBetInRangeResearch;
            ExcludeIfFacedRaiseOrBetInHudPopups = model.ExcludeIfFacedRaiseOrBetInHudPopups;
            MinHeightPerCellInHud = model.MinHeightPerCellInHud;
            MinHeightPerCellInPopup = model.MinHeightPerCellInPopup;
            FlopGroups = new List<int>(model.FlopGroups);
            TurnGroups = new List<int>(model.TurnGroups);
            RiverGroups = new List<int>(model.RiverGroups);
            FlopGroupsOmaha = new List<int>(model.FlopGroupsOmaha);
            TurnGroupsOmaha = new List<int>(model.TurnGroupsOmaha);
            RiverGroupsOmaha = new List<int>(model.RiverGroupsOmaha);
        }

        public override ConfigPostflopDiagram GetModel(ConfigPostflopDiagram model)
        {
            model.IsVertical = IsVertical;
            model.ShowPercents = ShowPercents;
            model.ShowHandsCount = ShowHandsCount;
            model.ShowWeakHandsPercent = ShowWeakHandsPercent;
            model.IndicatorsHasEqualSizes = IndicatorsHasEqualSizes;
            model.DivideValuesByWtsd = DivideValuesByWtsd;
            model.HandsCountFontSize = HandsCountFontSize;
            model.WeakHandsPercentFontSize = WeakHandsPercentFontSize;
            model.ExcludeIfFacedRaiseOrBetInRangeResearch = ExcludeIfFacedRaiseOrBetInRangeResearch;
            model.ExcludeIfFacedRaiseOrBetInHudPopups = ExcludeIfFacedRaiseOrBetInHudPopups;
            model.MinHeightPerCellInHud = MinHeightPerCellInHud;
            model.MinHeightPerCellInPopup = MinHeightPerCellInPopup;
            model.FlopGroups = new List<int>(FlopGroups);
            model.TurnGroups = new List<int>(TurnGroups);
            model.RiverGroups = new List<int>(RiverGroups);
            model.FlopGroupsOmaha = new List<int>(FlopGroupsOmaha);
            model.TurnGroupsOmaha = new List<int>(TurnGroupsOmaha);
            model.RiverGroupsOmaha = new List<int>(RiverGroupsOmaha);
            return model;
        }

        public bool IsVertical { get => isVertical; set { isVertical = value; RaisePropertyChanged(nameof(IsVertical)); } }
        public bool ShowPercents { get => showPercents; set { showPercents = value; RaisePropertyChanged(nameof(ShowPercents)); } }
        public bool ShowHandsCount { get => showHandsCount; set { showHandsCount = value; RaisePropertyChanged(nameof(ShowHandsCount)); } }
        public bool ShowWeakHandsPercent { get => showWeakHandsPercent; set { showWeakHandsPercent = value; RaisePropertyChanged(nameof(ShowWeakHandsPercent)); } }
        public bool IndicatorsHasEqualSizes { get => indicatorsHasEqualSizes; set { indicatorsHasEqualSizes = value; RaisePropertyChanged(nameof(IndicatorsHasEqualSizes)); } }
        public bool DivideValuesByWtsd { get => divideValuesByWtsd; set { divideValuesByWtsd = value; RaisePropertyChanged(nameof(DivideValuesByWtsd)); } }
        public double HandsCountFontSize { get => handsCountFontSize; set { handsCountFontSize = value; RaisePropertyChanged(nameof(HandsCountFontSize)); } }
        public double WeakHandsPercentFontSize { get => weakHandsPercentFontSize; set { weakHandsPercentFontSize = value; RaisePropertyChanged(nameof(WeakHandsPercentFontSize)); } }
        public bool ExcludeIfFacedRaiseOrBetInRangeResearch { get => excludeIfFacedRaiseOrBetInRangeResearch; set { excludeIfFacedRaiseOrBetInRangeResearch = value; RaisePropertyChanged(nameof(ExcludeIfFacedRaiseOrBetInRangeResearch)); } }
        public bool ExcludeIfFacedRaiseOrBetInHudPopups { get => excludeIfFacedRaiseOrBetInHudPopups; set { excludeIfFacedRaiseOrBetInHudPopups = value; RaisePropertyChanged(nameof(ExcludeIfFacedRaiseOrBetInHudPopups)); } }
        public int MinHeightPerCellInHud { get => minHeightPerCellInHud; set { minHeightPerCellInHud = value; RaisePropertyChanged(nameof(MinHeightPerCellInHud)); } }
        public int MinHeightPerCellInPopup { get => minHeightPerCellInPopup; set { minHeightPerCellInPopup = value; RaisePropertyChanged(nameof(MinHeightPerCellInPopup)); } }
        public List<int> FlopGroups { get => flopGroups; set { flopGroups = value; RaisePropertyChanged(nameof(FlopGroups)); } }
        public List<int> TurnGroups { get => turnGroups; set { turnGroups = value; RaisePropertyChanged(nameof(TurnGroups)); } }
        public List<int> RiverGroups { get => riverGroups; set { riverGroups = value; RaisePropertyChanged(nameof(RiverGroups)); } }
        public List<int> FlopGroupsOmaha { get => flopGroupsOmaha; set { flopGroupsOmaha = value; RaisePropertyChanged(nameof(FlopGroupsOmaha)); } }
        public List<int> TurnGroupsOmaha { get => turnGroupsOmaha; set { turnGroupsOmaha = value; RaisePropertyChanged(nameof(TurnGroupsOmaha)); } }
        public List<int> RiverGroupsOmaha { get => riverGroupsOmaha; set { riverGroupsOmaha = value; RaisePropertyChanged(nameof(RiverGroupsOmaha)); } }
    }
}
