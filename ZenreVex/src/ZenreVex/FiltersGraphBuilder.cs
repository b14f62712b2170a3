using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Model;

namespace ZenreVex
{
    /// <summary>
    /// Builds the FiltersGraph of a list of filters: each filter's check proxy, and for each filter
    /// the filters of the list that depend on it through their stat ranges.
    /// </summary>
    public class FiltersGraphBuilder
    {
        private readonly List<Filter> filters;

        public FiltersGraphBuilder(List<Filter> filters)
        {
            this.filters = filters;
        }

        public FiltersGraph BuildGraph()
        {
            var proxies = Workflow.Get<FilterCheckProxyProvider>();
            var nodes = new Dictionary<int, ObjectReference<FilterCheckProxy>>();
            var children = new Dictionary<int, List<int>>();
            foreach (Filter filter in filters)
            {
                if (!nodes.ContainsKey(filter.Id))
                    nodes.Add(filter.Id, proxies.GetProxyReference(filter));
            }
            foreach (Filter filter in filters)
            {
                foreach (int parentId in filter.GetDependancyFilterIds().Distinct().Where(id => id != filter.Id && nodes.ContainsKey(id)))
                {
                    List<int> list = children.GetOrCreate(parentId);
                    if (!list.Contains(filter.Id))
                        list.Add(filter.Id);
                }
            }
            return new FiltersGraph(nodes, children);
        }
    }
}
