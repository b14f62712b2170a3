using System.Collections.Generic;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.Model.Interfaces;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// A user stat computed from filters by a <see cref="StatisticalExpression"/>.
    /// </summary>
    [ProtoContract]
    public class ExpressionStat : MultiEntity, IHasFiltersToImport
    {
        [ProtoMember(1)]
        public StatisticalExpression Expression = new StatisticalExpression();

        public ExpressionStat()
        {
        }

        public ExpressionStat(StatisticalExpression expression)
        {
            Expression = expression;
        }

        public IEnumerable<int> GetFiltersToImport(HashSet<int> importedItemsIds) => Expression?.FiltersIds ?? new List<int>();

        /// <summary>
        /// The stat depends on the board (or on the hole cards) when one of the filters its
        /// expression reads does.
        /// </summary>
        public bool DependsOnBoard() => GetFilters().Any(f => f.DependsOnBoard());

        public bool DependsOnHoleCardsPs() => GetFilters().Any(f => f.DependsOnHoleCardsPs());

        private IEnumerable<Filter> GetFilters() => (Expression?.FiltersIds ?? new List<int>()).Select(id => id.FindEntity<Filter>()).Where(f => f != null);
    }
}
