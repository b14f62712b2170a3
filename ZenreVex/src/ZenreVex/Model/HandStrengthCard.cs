using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZenreVex.Common;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// A hand strength condition: cells and nested cards joined by operators, in order.
    /// </summary>
    [ProtoContract]
    public class HandStrengthCard : ProtoObject
    {
        [ProtoMember(1)]
        public List<ProtoObject> Items = new List<ProtoObject>();

        public IEnumerable<HandStrengthCardCell> GetAllHandStrengthCardCells() =>
            Items.SelectMany(item => item is HandStrengthCard card ? card.GetAllHandStrengthCardCells() : item is HandStrengthCardCell cell ? new[] { cell } : Enumerable.Empty<HandStrengthCardCell>());

        public bool IsEmpty => GetAllHandStrengthCardCells().All(cell => cell.IsEmpty);

        public bool RequiresBoardHit() => GetAllHandStrengthCardCells().Any(cell => cell.RequiresBoardHit);

        public bool HasHandValueConditions() => GetAllHandStrengthCardCells().Any(cell => cell.RequiresKnowCards);

        public dalbeRel.Streets? LastStreet() => GetAllHandStrengthCardCells().Select(cell => cell.LastStreet()).Max();

        /// <summary>
        /// The card as a boolean expression over keys of its non-empty cells (e.g. "c0x || !c1x"),
        /// which the analyzer replaces by each cell's result.
        /// </summary>
        public HandStrengthProxy GetHandStrengthProxy()
        {
            var proxy = new HandStrengthProxy();
            proxy.Exression = BuildExpression(proxy);
            proxy.IsSingleCellExpression = proxy.Cells.Count == 1 && proxy.Exression == proxy.Cells.Keys.First();

            return proxy;
        }

        private string BuildExpression(HandStrengthProxy proxy)
        {
            var expression = new StringBuilder();
            string pendingOperator = null;
            foreach (var item in Items)
            {
                if (item is HandStrengthCardOperator op)
                {
                    pendingOperator = op.ToExpression();
                    continue;
                }

                string operand = null;
                if (item is HandStrengthCardCell cell && !cell.IsEmpty)
                {
                    operand = $"c{proxy.Cells.Count}x";
                    proxy.Cells.Add(operand, cell);
                }
                else if (item is HandStrengthCard card)
                {
                    var inner = card.BuildExpression(proxy);
                    operand = inner.Length == 0 ? null : "(" + inner + ")";
                }

                if (operand == null)
                    continue;

                // An operator before the first operand can only be a negation.
                if (expression.Length > 0)
                    expression.Append(pendingOperator ?? " && ");
                else if (pendingOperator != null && pendingOperator.TrimEnd().EndsWith("!"))
                    expression.Append("!");

                expression.Append(operand);
                pendingOperator = null;
            }

            return expression.ToString();
        }
    }
}
