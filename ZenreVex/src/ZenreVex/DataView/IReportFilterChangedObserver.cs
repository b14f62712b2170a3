/*
 * Callback that receives the new report filter after it has changed.
 */
namespace ZenreVex.DataView
{
    public interface IReportFilterChangedObserver
    {
        void OnReportFilterChanged(ReportFilter reportFilter);
    }
}
