using System.Collections.Generic;
using System.Linq;
using Common;

namespace ZenreVex
{
    /// <summary>
    /// The filters one import checks, each with the filters built on it (those whose stat ranges
    /// name it). A filter's children are the narrower filters, so the deepest of a set of matched
    /// filters are the most specific ones.
    /// </summary>
    public class FiltersGraph
    {
        private readonly Dictionary<int, ObjectReference<FilterCheckProxy>> filters;
        private readonly Dictionary<int, List<int>> children;

        public FiltersGraph(Dictionary<int, ObjectReference<FilterCheckProxy>> filters, Dictionary<int, List<int>> children)
        {
            this.filters = filters;
            this.children = children;
        }

        public int FiltersCount => filters.Count;

        public IEnumerable<int> FilterIds => filters.Keys;

        /// <summary>
        /// The check proxies of the graph's filters; filters whose proxy is gone are left out.
        /// </summary>
        public IEnumerable<FilterCheckProxy> Filters => filters.Values.Select(r => r.Value).Where(f => f != null);

        public IEnumerable<int> GetChildren(int filterId) => children.TryGetValue(filterId, out var list) ? list : Enumerable.Empty<int>();

        /// <summary>
        /// Keeps, in the given order, the filters none of whose descendants is also among them.
        /// </summary>
        public List<int> GetDeepestChildren(List<int> filterIds)
        {
            var set = new HashSet<int>(filterIds);
            return filterIds.Where(id => !GetDescendants(id).Any(set.Contains)).Distinct().ToList();
        }

        private IEnumerable<int> GetDescendants(int filterId)
        {
            var seen = new HashSet<int>();
            var stack = new Stack<int>(GetChildren(filterId));
            while (stack.Count > 0)
            {
                int id = stack.Pop();
                if (id == filterId || !seen.Add(id))
                    continue;
                yield return id;
                foreach (int child in GetChildren(id))
                    stack.Push(child);
            }
        }
    }
}
