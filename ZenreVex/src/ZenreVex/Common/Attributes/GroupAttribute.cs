using System;

namespace ZenreVex.Common.Attributes {
    /// <summary>
    /// Enum members sharing a group id form one set of options, of which only one is kept.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class GroupAttribute : Attribute {
        public int Id { get; private set; }
        public GroupAttribute(int id) => Id = id;
    }
}
