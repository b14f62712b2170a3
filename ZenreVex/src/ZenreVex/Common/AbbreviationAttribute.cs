using System;

namespace ZenreVex.Common {
    /// <summary>
    /// Short name of a room, used in file names and keys (for example "PS").
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class AbbreviationAttribute : Attribute {
        public string Value { get; private set; }
        public AbbreviationAttribute(string value) => Value = value;
    }
}
