// Stand-in for Gurock SmartInspect (logging library not served by any package registry).
namespace Gurock.SmartInspect
{
    /// <summary>A list of "key=value" lines.</summary>
    public class ValueListViewerContext : ListViewerContext
    {
        public void AppendKeyValue(string key, object value)
        {
            Data.Append(key).Append('=').Append(value).AppendLine();
        }
    }
}
