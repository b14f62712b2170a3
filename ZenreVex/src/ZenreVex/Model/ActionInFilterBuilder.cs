/*
 * Fluent builder for one ActionInFilter: each chained property or method sets one aspect of a
 * single shared instance and returns the builder, and Build hands that instance out.
 */
using ZenreVex.Poker;
using Common;
namespace ZenreVex.Model
{
    public class ActionInFilterBuilder
    {
        /// <summary>
        /// The only instance ever built; Build returns it, so changes made through the builder
        /// after Build still reach the returned filter.
        /// </summary>
        private ActionInFilter action = new ActionInFilter();
        public ActionInFilterBuilder Villain
        {
            // Reading this property is what sets the flag, so the chain must read it for it to
            // apply.
            get
            {
                action.IsPlayersAction = false;
                return this;
            }
        }
        public ActionInFilterBuilder Player
        {
            get
            {
                action.IsPlayersAction = true;
                return this;
            }
        }
        public ActionInFilterBuilder With(ActionParameters par, double value)
        {
            action.Pars.AddOrSet(par, value);
            return this;
        }
        /// <summary>
        /// The action-type properties overwrite one another, so in Raise.Call the last one read,
        /// Call, wins.
        /// </summary>
        public ActionInFilterBuilder Raise
        {
            get
            {
                action.Type = ActionTypes.Raise;
                return this;
            }
        }
        public ActionInFilterBuilder Call
        {
            get
            {
                action.Type = ActionTypes.Call;
                return this;
            }
        }
        public ActionInFilterBuilder Fold
        {
            get
            {
                action.Type = ActionTypes.Fold;
                return this;
            }
        }
        public ActionInFilterBuilder Bet
        {
            get
            {
                action.Type = ActionTypes.Bet;
                return this;
            }
        }
        public ActionInFilterBuilder Check
        {
            get
            {
                action.Type = ActionTypes.Check;
                return this;
            }
        }
        public ActionInFilterBuilder PlayerId(int id)
        {
            action.PlayerId = id;
            return this;
        }
        public ActionInFilter Build()
        {
            return action;
        }
    }
}
