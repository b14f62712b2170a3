using System.Collections.Generic;
using System.Linq;

namespace HandModels
{
    /// <summary>
    /// The stacks a screen or a dump shows at one table, in seat order (index 0 is seat 1); a seat
    /// without a stack is null. Two sets are compared seat by seat after turning one of them by a
    /// number of seats (the call index), so a table whose seats were rotated is still recognised.
    /// </summary>
    public class StackSizesSet
    {
        public List<double?> Stacks = new List<double?>();

        public StackSizesSet()
        {
        }

        public StackSizesSet(IEnumerable<double?> stacks)
        {
            Stacks = stacks.ToList();
        }

        /// <summary>
        /// Sets of the same table size with the same number of stacks can follow each other.
        /// </summary>
        public bool FitForQuantityOfMembers(StackSizesSet other)
        {
            return other != null && other.Stacks.Count == Stacks.Count && other.MembersCount() == MembersCount();
        }

        public int MembersCount() => Stacks.Count(s => s.HasValue);

        public int CallIndexesCount() => Stacks.Count;

        /// <summary>
        /// True when every stack of other, turned by callIndex seats, equals the stack at that seat
        /// here; two stacks at least must be compared.
        /// </summary>
        public bool MatchWithCallIndex(StackSizesSet other, int callIndex)
        {
            if (other == null || other.Stacks.Count != Stacks.Count || Stacks.Count == 0)
            {
                return false;
            }

            int compared = 0;
            for (int i = 0; i < Stacks.Count; i++)
            {
                double? own = Stacks[(i + callIndex) % Stacks.Count];
                double? theirs = other.Stacks[i];
                if (own.HasValue != theirs.HasValue)
                {
                    return false;
                }
                if (own.HasValue)
                {
                    if (System.Math.Abs(own.Value - theirs.Value) > 0.001)
                    {
                        return false;
                    }
                    compared++;
                }
            }
            return compared >= 2;
        }

        public override string ToString() => string.Join(", ", Stacks.Select(s => s?.ToString() ?? "null"));
    }
}
