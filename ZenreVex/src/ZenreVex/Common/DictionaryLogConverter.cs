/*
 * Formats a Dictionary<TKey, TValue> for logs as one "key: value" line per entry, or returns
 * "null" for a null object.
 */
using System.Collections.Generic;
using Common;

namespace ZenreVex.Common
{
    public class DictionaryLogConverter<TKey, TValue> : ILogConverter
    {
        public string Convert(object obj)
        {
            if (obj == null)
            {
                return "null";
            }
            // Every entry ends with a newline, including the last one.
            return obj.Cast<Dictionary<TKey, TValue>>().AggregateToStr(x => $"{x.Key}: {x.Value}\n");
        }
    }
}
