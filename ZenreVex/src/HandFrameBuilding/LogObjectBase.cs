/*
 * Root of the protobuf-serialized log entries; tags 1 to 3 pick the dump, screen or text subtype
 * on reading.
 */
using ZenreVex.HandScreening;
using Screening;

namespace HandFrameBuilding
{
    [ProtoBuf.ProtoContract]
    [ProtoBuf.ProtoInclude(1, typeof(ScreenDumpLogObject))]
    [ProtoBuf.ProtoInclude(2, typeof(ScreenLogObject))]
    [ProtoBuf.ProtoInclude(3, typeof(TextLogObject))]
    public class LogObjectBase
    {
    }
}
