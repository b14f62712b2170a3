/*
 * Carries a saved filter file with its old and new paths.
 */
namespace ZenreVex.DataView.Reports
{
    public class ReportFilterSavedAsEventArgs
    {
        public ReportFilterFileInfo ReportFilterFileInfo;
        public string PreviousPath;
        public string NewPath;
    }
}
