// Stand-in for Gurock SmartInspect (logging library not served by any package registry).
namespace Gurock.SmartInspect
{
    /// <summary>Plain lines of text.</summary>
    public class ListViewerContext : ViewerContext
    {
        public void AppendLine(string line)
        {
            Data.Append(line).AppendLine();
        }
    }
}
