/*
 * Tests whether a stat value lies in a filter's range, failing when opportunities are below the
 * minimum or the value is null.
 */
using System;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Model;

namespace ZenreVex
{
    public class StatRangesHelper
    {
        public static bool HitsStatsRange(FilterStatRange range, StatValue statValue)
        {
            return (statValue.Opps >= range.MinOpportuniesCount
                    && statValue.Value != null
                    && range.Range.Contains(statValue.Value.Value, 1e-05));
        }
    }
}
