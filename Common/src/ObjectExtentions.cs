using System.Linq;
using System.Collections.Generic;

namespace Common
{
    public static class ObjectExtentions
    {
        /// <summary>A deep copy through the protobuf contract.</summary>
        public static T CloneByProto<T>(this T obj)
        {
            return new ObjectCopierProto().Clone(obj);
        }

        public static bool Is<T>(this object obj)
        {
            return obj is T;
        }

        public static T Cast<T>(this object obj)
        {
            return (T)obj;
        }

        /// <summary>The value as an int (strings are parsed with the invariant culture).</summary>
        public static int ToInt(this object value)
        {
            return System.Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        public static IEnumerable<T> ToIEnumerableWithSingleItem<T>(this T item)
        {
            yield return item;
        }

        /// <summary>The two objects give the same protobuf bytes.</summary>
        public static bool EqualsByProto<T>(this T obj, T other)
        {
            if (obj == null || other == null)
                return obj == null && other == null;
            return obj.SerializeToBytes().SequenceEqual(other.SerializeToBytes());
        }

        /// <summary>Runs the action on the object and returns the object, for use inside an expression.</summary>
        public static T Do<T>(this T obj, System.Action<T> action)
        {
            action(obj);
            return obj;
        }

        public static bool IsDefault<T>(this T value) where T : struct
        {
            return value.Equals(default(T));
        }
    }
}
