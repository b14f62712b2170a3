/*
 * Holds hand ids grouped by preflop cell number, kept apart for raises and calls, as built by
 * PreflopDiagramDataMemoryLight.GetDataProxy.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.DataView;
using ZenreVex.Model;

namespace ZenreVex.DataModel
{
    public class PreflopDiagramDataProxy
    {
        public List<int> GetHands(bool raise, int cellNmb)
        {
            var dict = raise ? RaiseHands : CallHands;

            // For a cell with no entry, a fresh empty list is returned and not stored; for any
            // other cell, the stored list itself is returned.
            dict.TryGetValue((byte)cellNmb, out var hands);
            return hands ?? new List<int>();
        }

        public void AddHand(bool raise, int cellNmb, int handId)
        {
            (raise ? RaiseHands : CallHands).AddOrAddToList((byte)cellNmb, handId);
        }

        public Dictionary<byte, List<int>> RaiseHands = new Dictionary<byte, List<int>>();
        public Dictionary<byte, List<int>> CallHands = new Dictionary<byte, List<int>>();
        public Dictionary<PreflopRangeGroup, double> ActionProfitGroupsData = new Dictionary<PreflopRangeGroup, double>();

        /// <summary>
        /// Counts list entries, so a hand id added twice is counted twice.
        /// </summary>
        public int GetCallTotalHands()
        {
            return CallHands.Sum(h => h.Value.Count);
        }

        public int GetRaiseTotalHands()
        {
            return RaiseHands.Sum(h => h.Value.Count);
        }
    }
}
