using System;
using System.Reflection;

namespace ZenreVex.Common.Attributes {
    public static class EnumAttributeExtensions {
        /// <summary>
        /// The attribute of type T on the enum member, or null when the member has none.
        /// </summary>
        public static T GetEnumAttribute<T>(this Enum value) where T : Attribute {
            var field = value.GetType().GetField(value.ToString());
            return field == null ? null : field.GetCustomAttribute<T>(false);
        }
    }
}
