using System;
using ProtoBuf;

namespace Common
{
    public static class ReflectionExtensions
    {
        /// <summary>True when the type is marked [ProtoContract].</summary>
        public static bool HasProtoContract(this Type type)
        {
            return Attribute.IsDefined(type, typeof(ProtoContractAttribute), false);
        }
    }
}
