/*
 * Mirrors ConfigHudDataView as change-notifying properties. SetModel copies the five model values
 * in, and GetModel writes the same five back onto the given model and returns that instance.
 * Property names equal the model's field names, which ConfigAutoView binds to by name.
 */
using System.Xml.Serialization;
using Common;

namespace ZenreVex.Config
{
    public class ConfigHudDataViewViewModel : ConfigViewModelBase<ConfigHudDataView>
    {
        private bool showOpportunities;
        private int verticalOffsetBetweenStats;
        private int horizontalOffsetBetweenStats;
        private int minOppsToShowAutoVsHero;
        private int minOppsToSubstituteByAutoVsHero;
        private bool showAutoVsHero;
        private bool addLeadingZeroToSingleDigitStats;

        public ConfigHudDataViewViewModel(ConfigHudDataView model, bool setModel = true, object parent = null): base(model, setModel, parent){}

        /// <summary>
        /// Plain value copies with no checks, so a substitute threshold below the show threshold is
        /// accepted as is.
        /// </summary>
        public override void SetModel(ConfigHudDataView model)
        {
            ShowOpportunities               = model.ShowOpportunities;
            
            MinOppsToShowAutoVsHero         = model.MinOppsToShowAutoVsHero;
            MinOppsToSubstituteByAutoVsHero = model.MinOppsToSubstituteByAutoVsHero;
            ShowAutoVsHero = model.ShowAutoVsHero;
            AddLeadingZeroToSingleDigitStats = model.AddLeadingZeroToSingleDigitStats;
        }

        /// <summary>
        /// Mutates and returns the passed instance, so the caller's object and the result are the
        /// same object.
        /// </summary>
        public override ConfigHudDataView GetModel(ConfigHudDataView model)
        {
            model.ShowOpportunities                 = ShowOpportunities;

            model.MinOppsToShowAutoVsHero           = MinOppsToShowAutoVsHero;
            model.MinOppsToSubstituteByAutoVsHero   = MinOppsToSubstituteByAutoVsHero;

            model.ShowAutoVsHero = ShowAutoVsHero;

            model.AddLeadingZeroToSingleDigitStats = AddLeadingZeroToSingleDigitStats;

            return model;
        }

        /// <summary>
        /// Each setter raises PropertyChanged on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public bool ShowOpportunities { get => showOpportunities; set { showOpportunities = value; RaisePropertyChanged(nameof(ShowOpportunities)); } }
        public int VerticalOffsetBetweenStats { get => verticalOffsetBetweenStats; set { verticalOffsetBetweenStats = value; RaisePropertyChanged(nameof(VerticalOffsetBetweenStats)); } }
        public int HorizontalOffsetBetweenStats { get => horizontalOffsetBetweenStats; set { horizontalOffsetBetweenStats = value; RaisePropertyChanged(nameof(HorizontalOffsetBetweenStats)); } }
        /// <summary>
        /// For MinOppsToShowAutoVsHero, ConfigAutoView finds this type by name but no
        /// AvailableMinOppsToShowAutoVsHero property here, so it shows an integer text box.
        /// </summary>
        public int MinOppsToShowAutoVsHero { get => minOppsToShowAutoVsHero; set { minOppsToShowAutoVsHero = value; RaisePropertyChanged(nameof(MinOppsToShowAutoVsHero)); } }
        public int MinOppsToSubstituteByAutoVsHero { get => minOppsToSubstituteByAutoVsHero; set { minOppsToSubstituteByAutoVsHero = value; RaisePropertyChanged(nameof(MinOppsToSubstituteByAutoVsHero)); } }
        public bool ShowAutoVsHero { get => showAutoVsHero; set { showAutoVsHero = value; RaisePropertyChanged(nameof(ShowAutoVsHero)); } }
        public bool AddLeadingZeroToSingleDigitStats { get => addLeadingZeroToSingleDigitStats; set { addLeadingZeroToSingleDigitStats = value; RaisePropertyChanged(nameof(AddLeadingZeroToSingleDigitStats)); } }
    }
}
