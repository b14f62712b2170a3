// Stand-in for Gurock SmartInspect (logging library not served by any package registry).
using System.Text;

namespace Gurock.SmartInspect
{
    /// <summary>Text payload of a custom log entry (LogCustomContext).</summary>
    public abstract class ViewerContext
    {
        protected readonly StringBuilder Data = new StringBuilder();

        public string ViewerData => Data.ToString();

        public override string ToString() => Data.ToString();
    }
}
