/*
 * Mirrors ConfigDataViewGeneral as change-notifying properties for the settings screen. SetModel
 * copies the model's values in, wrapping the brush string in a ColorPickerViewModel. GetModel
 * writes the current values onto the given model and returns that same instance. The property
 * names match the model's field names, which ConfigAutoView's name-based bindings look up when
 * this object is the DataContext.
 */
using Common;
using System.Xml.Serialization;
using ZenreVex.Common;

namespace ZenreVex.Config
{
    public class ConfigDataViewGeneralViewModel : ConfigViewModelBase<ConfigDataViewGeneral>
    {
        private double maxValueToDisplayOneDecimal;
        private bool displayDecimalOnlyForNonStandartStats;
        private bool display99InsteadOf100;
        private double oppsFontSize;
        private ColorPickerViewModel oppsForegroundBrush;
        private int maxOppsToShowOpps;
        private double statOpacityInCaseOfSmallSample;
        private int maxOppsToEnableStatOpacity;
        private bool isOpportunitiesInScopes;

        public ConfigDataViewGeneralViewModel(ConfigDataViewGeneral model, bool setModel = true, object parent = null) : base(model, setModel, parent) { }

        /// <summary>
        /// Model members not copied here, such as BadgesSize, keep whatever value the model passed
        /// to GetModel already holds.
        /// </summary>
        public override void SetModel(ConfigDataViewGeneral model)
        {
            MaxValueToDisplayOneDecimal     = model.MaxValueToDisplayOneDecimal;
            Display99InsteadOf100   = model.Display99InsteadOf100;
            OppsFontSize            = model.OppsFontSize;
            // A new picker is created on every SetModel, so views bound to the old one learn of
            // the change only through this property's notification.
            OppsForegroundBrush     = new ColorPickerViewModel(model.OppsForegroundBrush);
            MaxOppsToShowOpps       = model.MaxOppsToShowOpps;
            StatOpacityInCaseOfSmallSample = model.StatOpacityInCaseOfSmallSample;
            IsOpportunitiesInScopes = model.IsOpportunitiesInScopes;
            MaxOppsToEnableStatOpacity = model.MaxOppsToEnableStatOpacity;
        }

        /// <summary>
        /// Requires an earlier SetModel, since the brush is read through the picker created there.
        /// </summary>
        public override ConfigDataViewGeneral GetModel(ConfigDataViewGeneral model)
        {
            model.MaxValueToDisplayOneDecimal   = MaxValueToDisplayOneDecimal;
            model.Display99InsteadOf100         = Display99InsteadOf100;
            model.OppsFontSize                  = OppsFontSize;
            model.OppsForegroundBrush           = OppsForegroundBrush.SelectedColor;
            model.MaxOppsToShowOpps             = MaxOppsToShowOpps;
            model.StatOpacityInCaseOfSmallSample = StatOpacityInCaseOfSmallSample;
            model.MaxOppsToEnableStatOpacity = MaxOppsToEnableStatOpacity;
            model.IsOpportunitiesInScopes       = IsOpportunitiesInScopes;

            return model;
        }

        /// <summary>
        /// Each setter raises PropertyChanged on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public double MaxValueToDisplayOneDecimal { get => maxValueToDisplayOneDecimal; set { maxValueToDisplayOneDecimal = value; RaisePropertyChanged(nameof(MaxValueToDisplayOneDecimal)); } }
        public bool DisplayDecimalOnlyForNonStandartStats { get => displayDecimalOnlyForNonStandartStats; set { displayDecimalOnlyForNonStandartStats = value; RaisePropertyChanged(nameof(DisplayDecimalOnlyForNonStandartStats)); } }
        public bool Display99InsteadOf100 { get => display99InsteadOf100; set { display99InsteadOf100 = value; RaisePropertyChanged(nameof(Display99InsteadOf100)); } }
        public double OppsFontSize { get => oppsFontSize; set { oppsFontSize = value; RaisePropertyChanged(nameof(OppsFontSize)); } }
        public ColorPickerViewModel OppsForegroundBrush { get => oppsForegroundBrush; set { oppsForegroundBrush = value; RaisePropertyChanged(nameof(OppsForegroundBrush)); } }
        public int MaxOppsToShowOpps { get => maxOppsToShowOpps; set { maxOppsToShowOpps = value; RaisePropertyChanged(nameof(MaxOppsToShowOpps)); } }
        public double StatOpacityInCaseOfSmallSample { get => statOpacityInCaseOfSmallSample; set { statOpacityInCaseOfSmallSample = value; RaisePropertyChanged(nameof(StatOpacityInCaseOfSmallSample)); } }
        public int MaxOppsToEnableStatOpacity { get => maxOppsToEnableStatOpacity; set { maxOppsToEnableStatOpacity = value; RaisePropertyChanged(nameof(MaxOppsToEnableStatOpacity)); } }
        public bool IsOpportunitiesInScopes { get => isOpportunitiesInScopes; set { isOpportunitiesInScopes = value; RaisePropertyChanged(nameof(IsOpportunitiesInScopes)); } }
    }
}
