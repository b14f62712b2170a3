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
    /// A hand label: its id, display colour and name; stored in ConfigHandLabels.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class HandLabel
    {
        [ProtoBuf.ProtoMember(1)]
        public int Id;
        [ProtoBuf.ProtoMember(2)]
        public string Color;
        [ProtoBuf.ProtoMember(3)]
        public string Name;
    }
}
