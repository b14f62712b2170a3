/*
 * Orders stat parameters for SetParameters. Names in the fixed list come first, in list order,
 * then bet-sizing parameters, then position parameters, and any other text throws.
 */
using System;
using System.Collections.Generic;

namespace ZenreVex.Packages
{
    public class StatParameterPriorityComparer : IComparer<string>
    {
        static List<string> ExactMatchOrder = new List<string> {"IP", "OOP", "HU", "Multipot", "vs Hero", "Deep Stacks", "In the middle", "3 players left",
        "2 players left","3 players", "4+ players", "BSS", "MSS"  };

        public int Compare(string x, string y)
        {
            if (x == y)
                return 0;

            // Position checks run before bet-sizing checks, so a text that matches both sorts as a
            // position.
            if (PackageNameHelper.IsPositionParameter(x))
                return 1;
            if (PackageNameHelper.IsPositionParameter(y))
                return -1;

            if (PackageNameHelper.IsBetSizingParameter(x))
                return 1;
            if (PackageNameHelper.IsBetSizingParameter(y))
                return -1;

            // Matching is exact and case-sensitive. "OOP" (index 1) against "HU" (index 2) returns
            // -1, so OOP sorts first.
            int xIndex = ExactMatchOrder.IndexOf(x);
            int yIndex = ExactMatchOrder.IndexOf(y);

            if (xIndex == -1)
                throw new InvalidOperationException($"Undefined priority for parameter \"{x}\"");
            if (yIndex == -1)
                throw new InvalidOperationException($"Undefined priority for parameter \"{y}\"");

            return xIndex.CompareTo(yIndex);
        }
    }
}
