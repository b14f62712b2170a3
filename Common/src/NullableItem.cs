using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// An item of a choice list that may stand for "none" (a null Value), so the list can offer
    /// the null choice as an entry of its own. Items with equal values are equal, so a new item
    /// made from a stored value selects the matching entry of the list.
    /// </summary>
    public class NullableItem<T> : INullable
    {
        public NullableItem(T value)
        {
            Value = value;
        }

        public T Value { get; }

        public bool IsNull => Value == null;

        public override bool Equals(object obj)
        {
            return obj is NullableItem<T> other && EqualityComparer<T>.Default.Equals(Value, other.Value);
        }

        public override int GetHashCode()
        {
            return Value == null ? 0 : EqualityComparer<T>.Default.GetHashCode(Value);
        }

        public override string ToString()
        {
            return Value?.ToString();
        }
    }
}
