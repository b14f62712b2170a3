/*
 * Exposes the active report filter and the file path it was taken from.
 */
namespace ZenreVex.DataView.Reports
{
    public interface IActiveReportFilterProvider
    {
        ReportFilter ActiveFilter { get; }
        string ActiveFilterFilePath { get; }
    }
}
