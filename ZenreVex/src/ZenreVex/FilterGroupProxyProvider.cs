using System.Collections.Generic;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Model;

namespace ZenreVex
{
    /// <summary>
    /// Builds each filter group's FilterGroupProxy once and hands out a shared reference to it.
    /// The group's filter is checked through FilterCheckProxyProvider, so a saved filter reaches
    /// its groups too; a saved group is built again into the same reference.
    /// </summary>
    public class FilterGroupProxyProvider
    {
        private readonly Dictionary<int, ObjectReference<FilterGroupProxy>> references = new Dictionary<int, ObjectReference<FilterGroupProxy>>();

        public FilterGroupProxyProvider()
        {
            Workflow.EventAggregator.GetEvent<MultiEntitySaved<FilterGroup>>().Subscribe(OnGroupSaved);
        }

        /// <summary>
        /// The reference holds null when no group has this id.
        /// </summary>
        public ObjectReference<FilterGroupProxy> GetProxyReference(int groupId)
        {
            lock (references)
            {
                if (!references.TryGetValue(groupId, out var reference))
                    references.Add(groupId, reference = new ObjectReference<FilterGroupProxy>(Create(MultyEntityExtensions.FindEntity<FilterGroup>(groupId))));
                return reference;
            }
        }

        private void OnGroupSaved(FilterGroup group)
        {
            lock (references)
            {
                if (references.TryGetValue(group.Id, out var reference))
                    reference.Value = Create(group);
            }
        }

        private static FilterGroupProxy Create(FilterGroup group)
        {
            if (group == null)
                return null;
            return new FilterGroupProxy
            {
                FilterGroup = group,
                FilterGroupShortId = group.Id.GetFilterGroupShortId(),
                Filter = Workflow.Get<FilterCheckProxyProvider>().GetProxyReference(group.FilterId)
            };
        }
    }
}
