using System;

namespace ZenreVex.Common {
    /// <summary>
    /// Marker only: a room carrying it is not offered in the user interface.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class HiddenInUserInterface : Attribute {}
}
