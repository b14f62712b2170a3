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

        /// <summary>
        /// Copies onto target every public instance field whose value in source differs from its value in a new T.
        /// </summary>
        public static void CopyNonDefaultValuesTo<T>(this T source, T target) where T : new()
        {
            var defaults = new T();
            foreach (var field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                var value = field.GetValue(source);
                if (!Equals(value, field.GetValue(defaults)))
                {
                    field.SetValue(target, value);
                }
            }
        }
    }
}
