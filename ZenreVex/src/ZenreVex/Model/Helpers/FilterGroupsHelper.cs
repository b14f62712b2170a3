/*
 * Extension that builds one string from a set of filter groups by passing each group's
 * Abbreviation and the separator ", " to AggregateToStr.
 */
using System.Collections.Generic;
using Common;

namespace ZenreVex.Model.Helpers
{
    public static class FilterGroupsHelper
    {
        public static string ToRangeString(this IEnumerable<FilterGroup> groups)
        {
            return groups.AggregateToStr(h => h.Abbreviation, ", ");
        }
    }
}
