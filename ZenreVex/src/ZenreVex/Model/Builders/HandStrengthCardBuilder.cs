/*
 * Fluent builder that appends cells, operator markers and nested cards to one HandStrengthCard's
 * Items list in call order, then returns the card from Build. Operators are stored as items of
 * their own between operands, so the chain order is the expression order, e.g.
 * FlopHand(a).Or.FlopHand(b) yields cell, Or, cell. Card nests a sub-expression built on a fresh
 * builder as a single item.
 */
using System;
using Common;
using h2ncoreNet;
using ZenreVex.Common;

namespace ZenreVex.Model.Builders
{
    public class HandStrengthCardBuilder
    {
        public HandStrengthCard _card = new HandStrengthCard();

        public static HandStrengthCardBuilder Create()
        {
            return new HandStrengthCardBuilder();
        }

       public HandStrengthCardBuilder Or => AddOperator(HandStrengthOperators.Or);

       public HandStrengthCardBuilder And => AddOperator(HandStrengthOperators.And);

       public HandStrengthCardBuilder AndNot => AddOperator(HandStrengthOperators.AndNot);

       public HandStrengthCardBuilder Not => AddOperator(HandStrengthOperators.Not);

       public HandStrengthCardBuilder OrNot => AddOperator(HandStrengthOperators.OrNot);


        /// <summary>
        /// The lambda receives a new builder, and the card of whichever builder it returns is added
        /// as one item, grouping its contents.
        /// </summary>
        public HandStrengthCardBuilder Card(Func<HandStrengthCardBuilder, HandStrengthCardBuilder> action)
        {
            AddItem(action(new HandStrengthCardBuilder()).Build());

            return this;
        }

       /// <summary>
       /// Each of these hand shortcuts adds a new cell with one field set; to set several fields on
       /// the same cell, use Cell directly.
       /// </summary>
       public HandStrengthCardBuilder FlopHand(RelevantHandValue relevantHandValue)
       {
           return Cell(cell => cell.FlopHand(relevantHandValue));
       }

        public HandStrengthCardBuilder RiverHand(RelevantHandValue relevantHandValue)
        {
            return Cell(cell => cell.RiverHand(relevantHandValue));
        }

        public HandStrengthCardBuilder TurnHand(RelevantHandValue relevantHandValue)
        {
            return Cell(cell => cell.TurnHand(relevantHandValue));
        }

        /// <summary>
        /// The lambda configures a new cell builder, and the built cell is appended as one item.
        /// </summary>
        public HandStrengthCardBuilder Cell(Func<HandStrengthCardCellBuilder, HandStrengthCardCellBuilder> action)
        {
            AddItem(action(new HandStrengthCardCellBuilder()).Build());

            return this;
        }

       public HandStrengthCardBuilder AddOperator(HandStrengthOperators op)
       {
           AddItem(new HandStrengthCardOperator { Operator = op });

           return this;
       }

       public HandStrengthCardBuilder AddItem(ProtoObject obj)
       {
           _card.Items.Add(obj);

           return this;
       }

       public HandStrengthCard Build() => _card;
    }
}
