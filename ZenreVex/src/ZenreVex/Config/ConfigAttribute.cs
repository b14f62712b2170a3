using System;

namespace ZenreVex.Config
{
    /// <summary>
    /// Marks a class as a settings model stored in its own file.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ConfigAttribute : Attribute
    {
    }
}
