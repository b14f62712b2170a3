/*
 * A report of a given type that is updated from player report data, can cancel its update and
 * keeps a settable updated flag.
 */
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    public interface IReport
    {
        ReportTypes Type { get; set; }
        void Update(PlayerReportData playerReportData);
        void CancelUpdating();
        bool IsUpdated { get; set; }
    }
}
