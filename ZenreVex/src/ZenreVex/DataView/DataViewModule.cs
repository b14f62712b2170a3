using Common;
using ZenreVex.DataView.Reports;
using ZenreVex.DataView.Services;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Registers the data views' services at start-up.
    /// </summary>
    public class DataViewModule
    {
        public void Initialize()
        {
            // Report filter files (.repf) are read and written through this repository.
            Workflow.RegisterInstance(new ReportFilterFileInfoRepository(new ReportFilterSaveLoad()));
            // File and folder pickers for saving/loading filters and exporting hands.
            Workflow.RegisterInstance<IFileDialogs>(new FileDialogs());
            // Hands auto-imported since a player's hands window was last closed.
            Workflow.RegisterInstance<IUncheckedHandsService>(new UncheckedHandsService());
        }
    }
}
