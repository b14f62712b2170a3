using System;
using System.IO;
using ProtoBuf;

namespace Common
{
    /// <summary>Stores objects as protobuf files (protobuf-net contracts).</summary>
    public class SaveLoadObjectProto : SaveLoadObjectBase
    {
        protected override T Read<T>(Stream stream)
        {
            return Serializer.Deserialize<T>(stream);
        }

        protected override void Write<T>(Stream stream, T obj)
        {
            Serializer.Serialize(stream, obj);
        }
    }
}
