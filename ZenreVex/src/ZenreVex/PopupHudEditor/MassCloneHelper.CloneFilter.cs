using System;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class MassCloneHelper
    {
        /// <summary>
        /// The clone of the filter for this mass clone: a filter used by several cells is cloned
        /// once, and its clone (saved) is reused for the others.
        /// </summary>
        private Filter CloneFilter(Filter filter, MassCloneDialogResult dialogRes)
        {
            var cloned = _list.FirstOrDefault(pair => pair.Item1 == filter.Id);
            if (cloned != null)
            {
                var existing = cloned.Item2.FindEntity<Filter>();
                if (existing != null)
                    return existing;
            }

            var newFilterName = filter.Name + dialogRes.NameSuffix;
            var newFilter = dialogRes.CloneByParameters
                ? CloneByCriteria(filter, dialogRes.PlayerPosition, dialogRes.VillainPosition,
                    dialogRes.EffStackOnFirstActionRange, dialogRes.InitialStacksizeRange, dialogRes.IsEffStacksizeInBB,
                    dialogRes.IsInitialStacksizeInBB, dialogRes.IsEffStackAmongVpiped, dialogRes.PlayersCount, newFilterName)
                : CreateCorrectFilter(filter, dialogRes.TemplateFilter, newFilterName);

            newFilter.SaveEntity();
            _list.Add(Tuple.Create(filter.Id, newFilter.Id));

            return newFilter;
        }
    }
}
