using System;

namespace ZenreVex.Common {
    /// <summary>
    /// Window class name of a room's table window.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class ClassNameAttribute : Attribute {
        public string Value { get; private set; }
        public ClassNameAttribute(string value) => Value = value;
    }
}
