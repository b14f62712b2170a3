/*
 * Saves and loads report filter file info, with loading done by file path.
 */
namespace ZenreVex.DataView.Reports
{
    public interface IReportFilterSaveLoad
    {
        void Save(ReportFilterFileInfo filter);
        ReportFilterFileInfo Load(string path);
    }
}
