/*
 * Chooses how postflop-diagram hands are grouped for display, using count thresholds from the
 * stats popup configuration.
 */
using System.Collections.Generic;
using ZenreVex.DataModel;

namespace ZenreVex.DataView.HandList
{
    public class HandListHelper
    {
        public static IEnumerable<HandGrouped> GetHandsGrouped(PostflopDiagramDataProxy data)
        {
            if (data == null)
                return null;

            // With fewer hands than the minimum, the all-hands grouping is used; for example, with
            // a minimum of 10 and 6 hands, this branch is taken.
            if (ConfigPopupsOnStats.Instance.MinHandsCountToGroup > data.TotalHands)
            {
                return data.GetAllHandsGrouped();
            }

            // With more hands than the maximum, no grouping is made and null is returned, the same
            // result as a null input.
            if (data.TotalHands > ConfigPopupsOnStats.Instance.MaxHandsCountToGroup)
            {
                return null;
            }
            return data.GetHandsGrouped(ConfigPopupsOnStats.Instance.HandsPerGroup);
        }
    }
}
