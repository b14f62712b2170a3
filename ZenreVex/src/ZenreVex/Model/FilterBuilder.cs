/*
 * Assembles a Filter step by step in the public Filter field. Each street gets action rows, and
 * rows added later act as alternatives to the first. Hand options are added as pairs of parameter
 * and value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using dalbeRel;

namespace ZenreVex.Model
{
    public class FilterBuilder
    {
        public Filter Filter = new Filter();

        public FilterBuilder WithPreflopActions(params ActionInFilter[] actions)
        {
            return WithActions(Streets.Preflop, actions);
        }
        /// <summary>
        /// Drops any options already set for the street, so calling this twice for one street keeps
        /// only the second list of actions.
        /// </summary>
        public FilterBuilder WithActions(Streets street, params ActionInFilter[] actions)
        {
            this.Filter.Streets.Remove(h => h.Street == street);
            this.Filter.Streets.Add(new StreetFilterOptions() {Street = street, ActionRows = new List<ActionRow> {new ActionRow() {Actions = actions.ToList()}}});
            return this;
        }

        /// <summary>
        /// Needs the street to exist already, as after WithActions; otherwise First throws.
        /// </summary>
        public FilterBuilder OrActions(Streets street, params ActionInFilter[] actions)
        {
            this.Filter.Streets.First(h => h.Street == street).ActionRows.Add(new ActionRow() { Actions = actions.ToList() });
            return this;
        }

        /// <summary>
        /// The options alternate between parameter and value, so (p, 5) adds p with 5.0; an odd
        /// count makes options[i + 1] run past the end.
        /// </summary>
        public FilterBuilder WithHandDetails(params object[] options)
        {
            for (var i = 0; i < options.Length; i+=2)
            {
                var parameter = options[i].Cast<HandOptionParameters>();
                var value = Convert.ToDouble(options[i + 1]);

                this.Filter.HandOptions.Add(parameter, value);
            }

            return this;
        }
    }
}
