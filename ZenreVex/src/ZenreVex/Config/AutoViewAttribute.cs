using System;

namespace ZenreVex.Config
{
    /// <summary>
    /// Marks a settings model whose page ConfigAutoView builds from its public fields; on a field or property,
    /// IsIngored leaves that field off the page.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Property)]
    public class AutoViewAttribute : Attribute
    {
        public bool IsIngored { get; set; }
    }
}
