/*
 * Turns filter data changes into expression-stat changes. On each PsdChanged event, every cached
 * expression stat whose expression uses one of the changed filter ids is reported through
 * OnDataChanged. The report carries the stat's id, the player alias key and the game type range.
 */
using Common;
using ZenreVex.Model;
using Placeholders;
using System.Linq;
using static Common.Workflow;

namespace ZenreVex.DataView
{
    public class ExpressionStatChangedEventAggregator : PlayerDataEventAggregator
    {
        private static EntityRepository<ExpressionStat> expressionStatCache = Get<EntityRepository<ExpressionStat>>();

        public ExpressionStatChangedEventAggregator()
        {
            EventAggregator.GetEvent<PsdChanged>().Subscribe(OnPsdChanged);
        }

        private void OnPsdChanged(PsdChangedEventArgs eventArgs)
        {
            expressionStatCache.Filter(h => h.Expression.FiltersIds.Any(H => eventArgs.ChangedFiltersIds.Contains(H)))
                .ForEach(h => OnDataChanged(eventArgs.PlayerAliasKey, h.Id, eventArgs.GameTypesRange));
        }
    }
}
