using System.Collections.Generic;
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
    }
}
