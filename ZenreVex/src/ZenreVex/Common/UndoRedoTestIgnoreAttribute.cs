/*
 * Declares a marker attribute with no data for properties and fields; unlike the other marker
 * attributes in this document, it is not sealed.
 */
using System;

namespace ZenreVex.Common
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class UndoRedoTestIgnoreAttribute: Attribute
    {
        public UndoRedoTestIgnoreAttribute()
        {
        }
    }
}
