using System.Collections.Generic;
using System.Linq;

namespace ZenreVex
{
    /// <summary>
    /// Sub-lists of action indices used by ActionSubsBuilder.
    /// </summary>
    public static class ListSubsExtensions
    {
        /// <summary>
        /// Every run of consecutive items, in order: for [a, b, c] gives [a], [a, b], [a, b, c], [b],
        /// [b, c], [c].
        /// </summary>
        public static List<List<int>> GetAllSubsOrdered(this List<int> items)
        {
            var result = new List<List<int>>();
            for (var start = 0; start < items.Count; start++)
                for (var end = start; end < items.Count; end++)
                    result.Add(items.GetRange(start, end - start + 1));
            return result;
        }

        /// <summary>
        /// Every pair of items, each in list order: for [a, b, c] gives [a, b], [a, c], [b, c].
        /// </summary>
        public static List<List<int>> GetSubs2(this List<int> items)
        {
            var result = new List<List<int>>();
            for (var first = 0; first < items.Count; first++)
                for (var second = first + 1; second < items.Count; second++)
                    result.Add(new List<int> { items[first], items[second] });
            return result;
        }
    }
}
