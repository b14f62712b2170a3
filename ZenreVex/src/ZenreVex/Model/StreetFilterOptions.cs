using System.Collections.Generic;
using System.Linq;
using Common;
using dalbeRel;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// The actions of a filter on one street: alternative action rows, and the street's details.
    /// </summary>
    [ProtoContract]
    public class StreetFilterOptions
    {
        [ProtoMember(1)]
        public Streets Street;

        [ProtoMember(2)]
        public List<ActionRow> ActionRows = new List<ActionRow>();

        [ProtoMember(3)]
        public StreetDetails StreetDetails;

        /// <summary>
        /// Default ctor for proto-buf.
        /// </summary>
        public StreetFilterOptions()
        {
        }

        public StreetFilterOptions(Streets street)
        {
            Street = street;
        }

        public StreetFilterOptions(Streets street, params List<ActionInFilter>[] actionRows)
        {
            Street = street;
            ActionRows = actionRows.Select(r => new ActionRow(r.ToArray())).ToList();
        }

        public bool HasAction() => ActionRows.Any(r => !r.IsDefault());

        public bool IsDefault() => !HasAction() && (StreetDetails == null || StreetDetails.IsDefault());

        public IEnumerable<string> GetActionsHashes() => ActionRows.Where(r => !r.IsDefault()).Select(r => r.GetActionsHash()).Distinct();

        public StreetDetails GetOrCreateStreetDetails() => StreetDetails ?? (StreetDetails = new StreetDetails());

        public bool Alternative(StreetFilterOptions other) => this.EqualsByProto(other);

        public ActionRow CreateActionRow()
        {
            var row = new ActionRow();
            ActionRows.Add(row);
            return row;
        }

        public void AddActionRow(params ActionInFilter[] actions) => ActionRows.Add(new ActionRow(actions));

        /// <summary>
        /// True when no action before this one in its row passes filterFunc.
        /// </summary>
        public bool IsFirstAction(ActionInFilter action, System.Func<ActionInFilter, bool> filterFunc)
        {
            var row = ActionRows.FirstOrDefault(r => r.Actions.Contains(action));
            return row != null && row.Actions.TakeWhile(a => a != action).Any(filterFunc) == false;
        }

        /// <summary>
        /// Whether every row of other (a street of the narrower filter) holds one of these rows.
        /// requiresHitCase is set when a row is found only further on in other's row, or when these
        /// street details differ from other's: then only a check of each hand settles it.
        /// </summary>
        public bool Overlaps(StreetFilterOptions other, out bool requiresHitCase)
        {
            requiresHitCase = false;
            if (HasAction() && !other.HasAction()) return false;
            foreach (var otherRow in other.ActionRows.Where(r => !r.IsDefault()))
            {
                var found = false;
                foreach (var row in ActionRows.Where(r => !r.IsDefault()))
                {
                    if (row.Overlaps(otherRow, out var start))
                    {
                        found = true;
                        if (start != 0) requiresHitCase = true;
                        break;
                    }
                }

                if (!found && HasAction()) return false;
            }

            if (StreetDetails != null && !StreetDetails.IsDefault() && !StreetDetails.EqualsByProto(other.StreetDetails))
            {
                requiresHitCase = true;
            }

            return true;
        }
    }
}
