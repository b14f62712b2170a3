/*
 * An attribute for properties and fields that holds one RoomsPriority value.
 */
using System;
using ZenreVex.Poker;

namespace ZenreVex.Common {
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class RoomsPriorityAttribute : Attribute {
        /// <summary>
        /// The value is fixed by the constructor because the setter is private.
        /// </summary>
        public RoomsPriority Value { get; private set; }
        public RoomsPriorityAttribute(RoomsPriority value) => Value = value;
    }
}
