/*
 * Serializable dump of a flow document inline that is rebuilt into a WPF Inline.
 */
using ProtoBuf;
using System.Windows.Documents;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Subtype tags 1 to 3 choose the line break, run or hand dump when data is read back, so the
    /// existing numbers must stay fixed and a new subtype needs a new one.
    /// </summary>
    [ProtoContract, ProtoInclude(1, typeof(FlowDocumentLineBreakDump)), ProtoInclude(2, typeof(FlowDocumentRunDump)),
     ProtoInclude(3, typeof(FlowDocumentHandDump))]
    public interface IFlowDocumentInlineDump
    {
        Inline ToInline();
    }
}
