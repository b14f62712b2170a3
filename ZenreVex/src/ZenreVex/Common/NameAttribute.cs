using System;

namespace ZenreVex.Common {
    /// <summary>
    /// Display name of an enum member (rooms, hand-history converters), read through EnumAttributesCache.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class NameAttribute : Attribute {
        public string Value { get; private set; }
        public NameAttribute(string value) => Value = value;
    }
}
