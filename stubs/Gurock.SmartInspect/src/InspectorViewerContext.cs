// Stand-in for Gurock SmartInspect (logging library not served by any package registry).
namespace Gurock.SmartInspect
{
    /// <summary>Key/value lines grouped under "[group]" headers.</summary>
    public class InspectorViewerContext : ValueListViewerContext
    {
        public void StartGroup(string group)
        {
            Data.Append('[').Append(group).Append(']').AppendLine();
        }
    }
}
