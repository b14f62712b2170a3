/*
 * Groups stack-size snapshot histories by a numeric key and searches them for a matching snapshot.
 * AddState creates a seat's history on first use, and the lookups check either one seat's history
 * or the most recent histories by key order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using HandFrameBuilding;

namespace HandModels
{
    /// <summary>
    /// seatNumber -> history of stack sizes sets
    /// </summary>
    public class HistoryMap
    {
        public bool HasAnyHistory()
        {
            return Histories.Values.Any(set => set.States.Count > 0);
        }

        public void AddState(long seatNmb, StackSizesSet seatStackSizesSet)
        {
            if (seatStackSizesSet == null)
            {
                throw new ArgumentNullException(nameof(seatStackSizesSet));
            }

            if (!Histories.TryGetValue(seatNmb, out var seatStackSizesSet2))
            {
                Histories.Add(seatNmb, seatStackSizesSet2 = new ActionHistory());
            }

            seatStackSizesSet2.Append(seatStackSizesSet);
        }

        public ActionHistory GetHistory(long seatNmb)
        {
            return Histories.GetValue(seatNmb);
        }

        /// <summary>
        /// False when the dump has no snapshot for the seat; otherwise it looks only in the
        /// historyCount histories with the highest keys.
        /// </summary>
        public bool HasMatchingState(FrameDumpExtra state, int seatNmb, int historyCount)
        {
            var stackSizesSet = state.OccupiedSeats.FindBySeat(seatNmb);

            if (stackSizesSet == null)
            {
                return false;
            }

            return GetRecentHistories(historyCount).Any(s => s.ContainsMatch(stackSizesSet));
        }

        public bool ContainsState(long seatNmb, StackSizesSet state)
        {
            if (state == null)
            {
                throw new ArgumentNullException(nameof(state));
            }

            // A seat with no history gives false rather than throwing.
            return GetHistory(seatNmb)?.ContainsMatch(state) ?? false;
        }

        public IEnumerable<ActionHistory> GetRecentHistories(int count)
        {
            var keys = Histories.Keys.ToList();
            keys.Sort();

            // Keys are sorted ascending and read from the end. Example: keys 1, 3, 7 with count 2
            // yield 7 then 3; a count of zero or less yields nothing, and a count larger than the
            // key total yields every history.
            for (var i = keys.Count - 1; i >= Math.Max(0, keys.Count - count); i--)
            {
                yield return Histories[keys[i]];
            }
        }

        public Dictionary<long, ActionHistory> Histories = new Dictionary<long, ActionHistory>();
    }
}
