using Common;

namespace ZenreVex.Config
{
    /// <summary>
    /// Edits the two notes-icon settings shown on the auto-built page; the size and colour
    /// properties are left to the model.
    /// </summary>
    public class ConfigNotesIconViewModel : ConfigViewModelBase<ConfigNotesIcon>
    {
        private bool toShowOnlyWithShowdown;
        private double minPotSizeToShowInBB;

        public ConfigNotesIconViewModel(ConfigNotesIcon model, bool setModel = true, object parent = null) : base(model, setModel, parent) { }

        public override void SetModel(ConfigNotesIcon model)
        {
            ToShowOnlyWithShowdown = model.ToShowOnlyWithShowdown;
            MinPotSizeToShowInBB = model.MinPotSizeToShowInBB;
        }

        public override ConfigNotesIcon GetModel(ConfigNotesIcon model)
        {
            model.ToShowOnlyWithShowdown = ToShowOnlyWithShowdown;
            model.MinPotSizeToShowInBB = MinPotSizeToShowInBB;
            return model;
        }

        public bool ToShowOnlyWithShowdown { get => toShowOnlyWithShowdown; set { toShowOnlyWithShowdown = value; RaisePropertyChanged(nameof(ToShowOnlyWithShowdown)); } }
        public double MinPotSizeToShowInBB { get => minPotSizeToShowInBB; set { minPotSizeToShowInBB = value; RaisePropertyChanged(nameof(MinPotSizeToShowInBB)); } }
    }
}
