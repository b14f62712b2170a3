/*
 * A marker attribute for properties and fields. It carries no data.
 */
using System;

namespace ZenreVex.Common {
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class LimitObservedHandsAttribute : Attribute {}
}
