using ProtoBuf;

namespace Common
{
    /// <summary>Deep copies through the protobuf contract: only [ProtoMember] members are copied.</summary>
    public class ObjectCopierProto : ObjectCopier.IObjectCopier
    {
        public T Clone<T>(T source)
        {
            return Serializer.DeepClone(source);
        }
    }
}
