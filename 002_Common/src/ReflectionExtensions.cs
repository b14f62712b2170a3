using System.Reflection;
using System.Linq;
using System.Collections.Generic;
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

        /// <summary>The attribute of type T on the object's type, or null.</summary>
        public static T GetAttribute<T>(this object obj) where T : Attribute
        {
            return (obj as Type ?? obj.GetType()).GetCustomAttribute<T>();
        }

        /// <summary>The public instance fields that carry an attribute of type T.</summary>
        public static IEnumerable<FieldInfo> GetFieldsWithAttribute<T>(this Type type) where T : Attribute
        {
            return type.GetFields().Where(field => field.HasCustomAttribute<T>());
        }

        public static bool HasCustomAttribute<T>(this MemberInfo member) where T : Attribute
        {
            return member.IsDefined(typeof(T), true);
        }
    }
}
