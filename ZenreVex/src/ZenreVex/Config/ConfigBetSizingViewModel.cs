using System.Collections.Generic;
using Common;
using ZenreVex.Model;

namespace ZenreVex.Config
{
    /// <summary>
    /// Edits the bet sizing options. The list is copied, so edits stay off the stored settings
    /// until GetModel writes them back.
    /// </summary>
    public class ConfigBetSizingViewModel : ConfigViewModelBase<ConfigBetSizing>
    {
        private List<BetSizingOption> betSizingOptions;

        public ConfigBetSizingViewModel(ConfigBetSizing model, bool setModel = true, object parent = null) : base(model, setModel, parent) { }

        public override void SetModel(ConfigBetSizing model)
        {
            BetSizingOptions = new List<BetSizingOption>(model.BetSizingOptions);
        }

        public override ConfigBetSizing GetModel(ConfigBetSizing model)
        {
            model.BetSizingOptions = new List<BetSizingOption>(BetSizingOptions);
            return model;
        }

        public List<BetSizingOption> BetSizingOptions { get => betSizingOptions; set { betSizingOptions = value; RaisePropertyChanged(nameof(BetSizingOptions)); } }
    }
}
