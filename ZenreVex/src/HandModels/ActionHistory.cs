/*
 * Keeps an ordered list of stack-size snapshots for one seat and answers whether a given snapshot
 * matches any of them at some call index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HandFrameBuilding;

namespace HandModels
{
    public class ActionHistory
    {
        public void Append(StackSizesSet stackSizesSet)
        {
            if (stackSizesSet == null)
            {
                throw new ArgumentNullException(nameof(stackSizesSet));
            }

            // The first snapshot is always kept; a later one is kept only if it fits the member
            // count of the last kept snapshot, otherwise it is silently dropped.
            if (States.Count == 0 || stackSizesSet.FitForQuantityOfMembers(States.Last()))
            {
                States.Add(stackSizesSet);
            }
        }

        public bool ContainsMatch(StackSizesSet state)
        {
            if (state == null)
            {
                throw new ArgumentNullException(nameof(state));
            }

            // Tries call indexes from 0 up to the count minus two, so a state with one call index
            // or none never matches.
            for (var i = 0; i < state.CallIndexesCount() - 1; i++)
            {
                if (States.Any(ss => ss.MatchWithCallIndex(state, i)))
                {
                    return true;
                }
            }

            return false;
        }

        public List<StackSizesSet> States = new List<StackSizesSet>();
    }
}
