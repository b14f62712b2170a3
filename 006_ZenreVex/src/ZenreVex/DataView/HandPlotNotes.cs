using ZenreVex.Database;
using System.Diagnostics.CodeAnalysis;
using ZenreVex.Common;
using Common;
using System.Windows;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A note on one hand; HandLabelId refers to a label.
    /// </summary>
    public class PribeVexs
    {
        public string NoteText;
        public int HandLabelId;
    }

    /// <summary>
    /// A label's display colour and title.
    /// </summary>
    public class HandLabel
    {
        public string Color;
        public string Title;
    }
}
