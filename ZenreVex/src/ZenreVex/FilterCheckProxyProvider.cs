using System.Collections.Generic;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex
{
    /// <summary>
    /// Converts each filter once into its FilterCheckProxy and hands out a shared reference to it.
    /// When a filter is saved its proxy is converted again into the same reference, so holders of
    /// the reference check with the saved filter.
    /// </summary>
    public class FilterCheckProxyProvider
    {
        private readonly FilterCheckProxyConverter converter = new FilterCheckProxyConverter();

        private readonly Dictionary<int, ObjectReference<FilterCheckProxy>> references = new Dictionary<int, ObjectReference<FilterCheckProxy>>();

        public FilterCheckProxyProvider()
        {
            Workflow.EventAggregator.GetEvent<MultiEntitySaved<Filter>>().Subscribe(OnFilterSaved);
        }

        /// <summary>
        /// The reference holds null when no filter has this id.
        /// </summary>
        public ObjectReference<FilterCheckProxy> GetProxyReference(int filterId) => GetProxyReference(filterId, () => Convert(filterId));

        /// <summary>
        /// For a filter that is not saved, such as a required stat's.
        /// </summary>
        public ObjectReference<FilterCheckProxy> GetProxyReference(Filter filter) => GetProxyReference(filter.Id, () => converter.Convert(filter));

        private ObjectReference<FilterCheckProxy> GetProxyReference(int filterId, System.Func<FilterCheckProxy> convert)
        {
            lock (references)
            {
                if (!references.TryGetValue(filterId, out var reference))
                    references.Add(filterId, reference = new ObjectReference<FilterCheckProxy>(convert()));
                return reference;
            }
        }

        public FilterCheckProxy GetProxy(int filterId) => GetProxyReference(filterId).Value;

        private void OnFilterSaved(Filter filter)
        {
            lock (references)
            {
                if (references.TryGetValue(filter.Id, out var reference))
                    reference.Value = converter.Convert(filter);
            }
        }

        private FilterCheckProxy Convert(int filterId)
        {
            var filter = filterId.GetFilter();
            return filter == null ? null : converter.Convert(filter);
        }
    }
}
