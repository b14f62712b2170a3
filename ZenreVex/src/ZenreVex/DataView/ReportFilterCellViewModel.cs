using System;
using Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// One removable chip of the active report filter: its text and the action that puts its
    /// condition back to the default in a filter.
    /// </summary>
    public class ReportFilterCellViewModel : ObservableObject
    {
        public ReportFilterCellViewModel(string title, Action<ReportFilter> clearValueAction)
        {
            Title = title;
            ClearValueAction = clearValueAction;
        }

        public string Title { get; }

        public Action<ReportFilter> ClearValueAction { get; }
    }
}
