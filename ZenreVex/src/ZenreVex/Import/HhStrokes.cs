using System.Collections.Generic;
using System.Text;

namespace ZenreVex.Import
{
    /// <summary>
    /// One hand history's text with its lines.
    /// </summary>
    public class HhStrokes
    {
        public StringBuilder Hh;
        public List<string> Strokes;
    }
}
