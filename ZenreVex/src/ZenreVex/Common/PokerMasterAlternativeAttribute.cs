/*
 * A marker attribute with no data. It has no AttributeUsage, so it may be placed on any target.
 */
using System;

namespace ZenreVex.Common {
    public class PokerMasterAlternativeAttribute : Attribute { }
}
