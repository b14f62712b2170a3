/*
 * Serializable dump of a flow document block that can be rebuilt into a WPF Block and reports
 * whether it is empty.
 */
using ProtoBuf;
using System.Windows.Documents;

namespace ZenreVex.DataView
{
    /// <summary>
    /// ProtoInclude tag 1 maps serialized data to the paragraph dump subtype, so the tag must not
    /// be reused.
    /// </summary>
    [ProtoContract, ProtoInclude(1, typeof(FlowDocumentParagraphDump))]
    public interface IFlowDocumentBlockDump
    {
        Block ToBlock();
        bool IsEmpty { get; }
    }
}
