// Stand-in for Gurock SmartInspect (logging library not served by any package registry).
using System;

namespace Gurock.SmartInspect
{
    /// <summary>Free text built piece by piece; disposing it drops the collected text.</summary>
    public class DataViewerContext : ViewerContext, IDisposable
    {
        public void AppendText(string text)
        {
            Data.Append(text);
        }

        public void AppendLine(string line)
        {
            Data.Append(line).AppendLine();
        }

        public void Dispose()
        {
            Data.Clear();
        }
    }
}
