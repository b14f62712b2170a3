using System.Collections.Generic;
using Common;
using ZenreVex.Model;

namespace ZenreVex.Config
{
    /// <summary>
    /// Edits the preflop diagram settings: backgrounds, display switches and the action-profit
    /// range groups (through their list view model).
    /// </summary>
    public class ConfigPreflopDiagramViewModel : ConfigViewModelBase<ConfigPreflopDiagram>
    {
        private PreflopRangeGroupsListViewModel actionProfitRanges;
        private string offsuitBackground;
        private string suitBackground;
        private string pairsBackground;
        private string foreground;
        private int lastCreatedDiagramSizeId;
        private bool doNotDisplaySecondDiagramAtAll;
        private bool displaySecondDiagramSeparateInStatsPopup;
        private bool doNotDisplaySecondDiagramInMainPopup;
        private bool doNotDisplayDoubleDiagramInHUD;
        private bool displayAlternativeRangeInHUD;
        private bool displayAlternativeRangeInPopups;
        private bool displayAlternativeRangeInStatInfo;
        private bool separateAlternativeRangeInStatInfo;
        private bool excludeIfFacedRaiseOrBetInRangeResearch;
        private bool excludeIfFacedRaiseOrBetInHudPopups;

        public ConfigPreflopDiagramViewModel(ConfigPreflopDiagram model, bool setModel = true, object parent = null) : base(model, setModel, parent) { }

        public override void SetModel(ConfigPreflopDiagram model)
        {
            OffsuitBackground = model.OffsuitBackground;
            SuitBackground = model.SuitBackground;
            PairsBackground = model.PairsBackground;
            Foreground = model.Foreground;
            LastCreatedDiagramSizeId = model.LastCreatedDiagramSizeId;
            DoNotDisplaySecondDiagramAtAll = model.DoNotDisplaySecondDiagramAtAll;
            DisplaySecondDiagramSeparateInStatsPopup = model.DisplaySecondDiagramSeparateInStatsPopup;
            DoNotDisplaySecondDiagramInMainPopup = model.DoNotDisplaySecondDiagramInMainPopup;
            DoNotDisplayDoubleDiagramInHUD = model.DoNotDisplayDoubleDiagramInHUD;
            DisplayAlternativeRangeInHUD = model.DisplayAlternativeRangeInHUD;
            DisplayAlternativeRangeInPopups = model.DisplayAlternativeRangeInPopups;
            DisplayAlternativeRangeInStatInfo = model.DisplayAlternativeRangeInStatInfo;
            SeparateAlternativeRangeInStatInfo = model.SeparateAlternativeRangeInStatInfo;
            ExcludeIfFacedRaiseOrBetInRangeResearch = model.ExcludeIfFacedRaiseOrBetInRangeResearch;
            ExcludeIfFacedRaiseOrBetInHudPopups = model.ExcludeIfFacedRaiseOrBetInHudPopups;
            ActionProfitRanges = new PreflopRangeGroupsListViewModel(new List<PreflopRangeGroup>(model.ActionProfitRanges));
        }

        public override ConfigPreflopDiagram GetModel(ConfigPreflopDiagram model)
        {
            model.OffsuitBackground = OffsuitBackground;
            model.SuitBackground = SuitBackground;
            model.PairsBackground = PairsBackground;
            model.Foreground = Foreground;
            model.LastCreatedDiagramSizeId = LastCreatedDiagramSizeId;
            model.DoNotDisplaySecondDiagramAtAll = DoNotDisplaySecondDiagramAtAll;
            model.DisplaySecondDiagramSeparateInStatsPopup = DisplaySecondDiagramSeparateInStatsPopup;
            model.DoNotDisplaySecondDiagramInMainPopup = DoNotDisplaySecondDiagramInMainPopup;
            model.DoNotDisplayDoubleDiagramInHUD = DoNotDisplayDoubleDiagramInHUD;
            model.DisplayAlternativeRangeInHUD = DisplayAlternativeRangeInHUD;
            model.DisplayAlternativeRangeInPopups = DisplayAlternativeRangeInPopups;
            model.DisplayAlternativeRangeInStatInfo = DisplayAlternativeRangeInStatInfo;
            model.SeparateAlternativeRangeInStatInfo = SeparateAlternativeRangeInStatInfo;
            model.ExcludeIfFacedRaiseOrBetInRangeResearch = ExcludeIfFacedRaiseOrBetInRangeResearch;
            model.ExcludeIfFacedRaiseOrBetInHudPopups = ExcludeIfFacedRaiseOrBetInHudPopups;
            model.ActionProfitRanges = ActionProfitRanges.GetModel();
            return model;
        }

        public PreflopRangeGroupsListViewModel ActionProfitRanges { get => actionProfitRanges; set { actionProfitRanges = value; RaisePropertyChanged(nameof(ActionProfitRanges)); } }
        public string OffsuitBackground { get => offsuitBackground; set { offsuitBackground = value; RaisePropertyChanged(nameof(OffsuitBackground)); } }
        public string SuitBackground { get => suitBackground; set { suitBackground = value; RaisePropertyChanged(nameof(SuitBackground)); } }
        public string PairsBackground { get => pairsBackground; set { pairsBackground = value; RaisePropertyChanged(nameof(PairsBackground)); } }
        public string Foreground { get => foreground; set { foreground = value; RaisePropertyChanged(nameof(Foreground)); } }
        public int LastCreatedDiagramSizeId { get => lastCreatedDiagramSizeId; set { lastCreatedDiagramSizeId = value; RaisePropertyChanged(nameof(LastCreatedDiagramSizeId)); } }
        public bool DoNotDisplaySecondDiagramAtAll { get => doNotDisplaySecondDiagramAtAll; set { doNotDisplaySecondDiagramAtAll = value; RaisePropertyChanged(nameof(DoNotDisplaySecondDiagramAtAll)); } }
        public bool DisplaySecondDiagramSeparateInStatsPopup { get => displaySecondDiagramSeparateInStatsPopup; set { displaySecondDiagramSeparateInStatsPopup = value; RaisePropertyChanged(nameof(DisplaySecondDiagramSeparateInStatsPopup)); } }
        public bool DoNotDisplaySecondDiagramInMainPopup { get => doNotDisplaySecondDiagramInMainPopup; set { doNotDisplaySecondDiagramInMainPopup = value; RaisePropertyChanged(nameof(DoNotDisplaySecondDiagramInMainPopup)); } }
        public bool DoNotDisplayDoubleDiagramInHUD { get => doNotDisplayDoubleDiagramInHUD; set { doNotDisplayDoubleDiagramInHUD = value; RaisePropertyChanged(nameof(DoNotDisplayDoubleDiagramInHUD)); } }
        public bool DisplayAlternativeRangeInHUD { get => displayAlternativeRangeInHUD; set { displayAlternativeRangeInHUD = value; RaisePropertyChanged(nameof(DisplayAlternativeRangeInHUD)); } }
        public bool DisplayAlternativeRangeInPopups { get => displayAlternativeRangeInPopups; set { displayAlternativeRangeInPopups = value; RaisePropertyChanged(nameof(DisplayAlternativeRangeInPopups)); } }
        public bool DisplayAlternativeRangeInStatInfo { get => displayAlternativeRangeInStatInfo; set { displayAlternativeRangeInStatInfo = value; RaisePropertyChanged(nameof(DisplayAlternativeRangeInStatInfo)); } }
        public bool SeparateAlternativeRangeInStatInfo { get => separateAlternativeRangeInStatInfo; set { separateAlternativeRangeInStatInfo = value; RaisePropertyChanged(nameof(SeparateAlternativeRangeInStatInfo)); } }
        public bool ExcludeIfFacedRaiseOrBetInRangeResearch { get => excludeIfFacedRaiseOrBetInRangeResearch; set { excludeIfFacedRaiseOrBetInRangeResearch = value; RaisePropertyChanged(nameof(ExcludeIfFacedRaiseOrBetInRangeResearch)); } }
        public bool ExcludeIfFacedRaiseOrBetInHudPopups { get => excludeIfFacedRaiseOrBetInHudPopups; set { excludeIfFacedRaiseOrBetInHudPopups = value; RaisePropertyChanged(nameof(ExcludeIfFacedRaiseOrBetInHudPopups)); } }
    }
}
