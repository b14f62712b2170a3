/*
 * Callback that receives the changed report hand data filter.
 */
namespace ZenreVex.DataView
{
    public interface IReportHandDataFilterChangedObserver
    {
        void OnReportHandDataFilterChanged(ReportHandDataFilter filter);
    }
}
