using System;
using System.Windows.Input;
using Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The period chooser of reports and sessions: the view edits Model's choices, and Apply
    /// hands the range to the subscribers of DateRangeChanged.
    /// </summary>
    public class ReportDateRangeViewModel : ViewModelBase<ReportDateRange>
    {
        public event Action<ReportDateRange> DateRangeChanged;

        public ReportDateRangeViewModel(ReportDateRange model) : base(model ?? new ReportDateRange { AllTime = true })
        {
            ApplyCommand = new RelayCommand(Apply);
        }

        public ICommand ApplyCommand { get; }

        private void Apply()
        {
            RaisePropertyChanged(nameof(Model));
            DateRangeChanged?.Invoke(GetModel());
        }
    }
}
