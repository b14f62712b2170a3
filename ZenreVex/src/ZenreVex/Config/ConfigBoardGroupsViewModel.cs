using System.Collections.Generic;
using Common;

namespace ZenreVex.Config
{
    /// <summary>
    /// Edits the board groups chosen per street. The lists are copied, so edits stay off the
    /// stored settings until GetModel writes them back.
    /// </summary>
    public class ConfigBoardGroupsViewModel : ConfigViewModelBase<ConfigBoardGroups>
    {
        private List<int> flopGroups;
        private List<int> turnGroups;
        private List<int> riverGroups;

        public ConfigBoardGroupsViewModel(ConfigBoardGroups model, bool setModel = true, object parent = null) : base(model, setModel, parent) { }

        public override void SetModel(ConfigBoardGroups model)
        {
            FlopGroups = new List<int>(model.FlopGroups);
            TurnGroups = new List<int>(model.TurnGroups);
            RiverGroups = new List<int>(model.RiverGroups);
        }

        public override ConfigBoardGroups GetModel(ConfigBoardGroups model)
        {
            model.FlopGroups = new List<int>(FlopGroups);
            model.TurnGroups = new List<int>(TurnGroups);
            model.RiverGroups = new List<int>(RiverGroups);
            return model;
        }

        public List<int> FlopGroups { get => flopGroups; set { flopGroups = value; RaisePropertyChanged(nameof(FlopGroups)); } }
        public List<int> TurnGroups { get => turnGroups; set { turnGroups = value; RaisePropertyChanged(nameof(TurnGroups)); } }
        public List<int> RiverGroups { get => riverGroups; set { riverGroups = value; RaisePropertyChanged(nameof(RiverGroups)); } }
    }
}
