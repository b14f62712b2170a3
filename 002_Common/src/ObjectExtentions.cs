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
    }
}
