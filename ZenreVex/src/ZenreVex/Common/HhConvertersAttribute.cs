/*
 * An attribute for properties and fields that holds the HhConverters values passed to its
 * constructor, in the order they were given.
 */
using System;
using System.Collections.Generic;
using ZenreVex.Poker;

namespace ZenreVex.Common {
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class HhConvertersAttribute : Attribute {
        public readonly List<HhConverters> Converters;

        public HhConvertersAttribute(params HhConverters[] converters) {
            // The params array is copied into a new list. With no arguments, the list is empty.
            Converters = new List<HhConverters>(converters);
        }
    }
}
