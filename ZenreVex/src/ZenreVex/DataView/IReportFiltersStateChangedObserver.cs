/*
 * Receives the state of the report filters; requiresDataUpdate defaults to true, so callers that
 * leave it out ask for a data update.
 */
using ZenreVex.DataView.Reports;

namespace ZenreVex.DataView
{
    public interface IReportFiltersStateChangedObserver
    {
        void OnReportFiltersStateChanged(ReportFiltersStateInfo state, bool requiresDataUpdate = true);
    }
}
