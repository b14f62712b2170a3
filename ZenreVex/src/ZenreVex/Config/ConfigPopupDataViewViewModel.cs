/*
 * Holds editable copies of the four pop-up display settings from ConfigPopupDataView. SetModel
 * copies the model's values in through the properties, and GetModel copies the edited values back
 * out. Each property setter raises a change notification, so bound views update when a value is
 * loaded or edited.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.Config
{
    /// <summary>
    /// Mirrors the four pop-up settings one to one. A new model field needs matching lines in
    /// SetModel, GetModel and a property here.
    /// </summary>
    public class ConfigPopupDataViewViewModel : ConfigViewModelBase<ConfigPopupDataView>
    {
        /// <summary>
        /// The edits are kept here, apart from the model, which changes only when GetModel copies
        /// them back.
        /// </summary>
        private bool showAutoVsHero;
        private int minOppsToShowAutoVsHero;
        private int minOppsToSubstituteByAutoVsHero;
        private bool addLeadingZeroToSingleDigitStats;

        public ConfigPopupDataViewViewModel(ConfigPopupDataView model, bool setModel = true, object parent = null): base(model, setModel, parent){}

        public override void SetModel(ConfigPopupDataView model)
        {
            // Assigning through the properties rather than the backing fields makes each loaded
            // value raise its change notification.
            ShowAutoVsHero                  = model.ShowAutoVsHero;
            MinOppsToShowAutoVsHero         = model.MinOppsToShowAutoVsHero;
            MinOppsToSubstituteByAutoVsHero = model.MinOppsToSubstituteByAutoVsHero;
            AddLeadingZeroToSingleDigitStats = model.AddLeadingZeroToSingleDigitStats;
        }

        /// <summary>
        /// Writes into the passed instance and returns it, rather than creating a new one.
        /// </summary>
        public override ConfigPopupDataView GetModel(ConfigPopupDataView model)
        {
            model.ShowAutoVsHero                = ShowAutoVsHero;
            model.MinOppsToShowAutoVsHero       = MinOppsToShowAutoVsHero;
            model.MinOppsToSubstituteByAutoVsHero   = MinOppsToSubstituteByAutoVsHero;
            model.AddLeadingZeroToSingleDigitStats = AddLeadingZeroToSingleDigitStats;

            return model;
        }

        /// <summary>
        /// Setters notify even when the new value equals the old one, so setting 15 over 15 still
        /// raises PropertyChanged.
        /// </summary>
        public bool ShowAutoVsHero { get => showAutoVsHero; set { showAutoVsHero = value; RaisePropertyChanged(nameof(ShowAutoVsHero)); } }
        public int MinOppsToShowAutoVsHero { get => minOppsToShowAutoVsHero; set { minOppsToShowAutoVsHero = value; RaisePropertyChanged(nameof(MinOppsToShowAutoVsHero)); } }
        public int MinOppsToSubstituteByAutoVsHero { get => minOppsToSubstituteByAutoVsHero; set { minOppsToSubstituteByAutoVsHero = value; RaisePropertyChanged(nameof(MinOppsToSubstituteByAutoVsHero)); } }
        public bool AddLeadingZeroToSingleDigitStats { get => addLeadingZeroToSingleDigitStats; set { addLeadingZeroToSingleDigitStats = value; RaisePropertyChanged(nameof(AddLeadingZeroToSingleDigitStats)); } }
    }
}
