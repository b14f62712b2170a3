/*
 * Turns each global PsdChanged event into one data-changed notification per changed filter id,
 * keyed by player, filter id and range; an empty id list notifies no one.
 */
using Common;

namespace ZenreVex.DataView
{
    public class FiltersDataChangedEventAggregator : PlayerDataEventAggregator
    {
        public FiltersDataChangedEventAggregator()
        {
            Workflow.EventAggregator.GetEvent<PsdChanged>().Subscribe(psdChangedEventArgs =>
            {
                psdChangedEventArgs.ChangedFiltersIds.ForEach(filterId => OnDataChanged(psdChangedEventArgs.PlayerAliasKey, filterId, psdChangedEventArgs.GameTypesRange));
            });
        }
    }
}
