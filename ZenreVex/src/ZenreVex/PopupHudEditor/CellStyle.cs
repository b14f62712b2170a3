/*
 * Protobuf-serialized style of a stats table cell: font options and background, each wrapped in
 * Templatable, plus vertical and horizontal alignment under field numbers 1 to 4.
 */
using System.Windows;
using ZenreVex.Common;
using ZenreVex.Model;
using ProtoBuf;

namespace ZenreVex.PopupHudEditor
{
    [ProtoContract]
    public class CellStyle
    {
        [ProtoMember(1)] public Templatable<FontOptions> FontOptions;
        [ProtoMember(2)] public VerticalAlignment        VerticalAlignment;
        [ProtoMember(3)] public HorizontalAlignment      HorizontalAlignment;
        [ProtoMember(4)] public Templatable<CellBackground>              Background;
    }
}
