/*
 * Empty protobuf base class whose ProtoInclude tags 100 to 104 let protobuf-net serialize each
 * listed subclass through this type. Changing a tag breaks data written with the old one.
 */
using ProtoBuf;

namespace ZenreVex.Integration
{
  [ProtoContract]
  [ProtoInclude(104, typeof (TableCommandIntegratedMessage))]
  [ProtoInclude(103, typeof (IntegratedHandStartMsg))]
  [ProtoInclude(102, typeof (IntegratedActionMsg))]
  [ProtoInclude(101, typeof (IntegratedDealMsg))]
  [ProtoInclude(100, typeof (IntegratedHandHistoryMessage))]
  public class IntegrationMessage
  {
  }
}
