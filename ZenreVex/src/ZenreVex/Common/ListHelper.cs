/*
 * A null-or-empty test for non-generic lists and an inclusive range generator for whole numbers.
 */
using System.Collections;
using System.Collections.Generic;

namespace ZenreVex.Common
{
    public class ListHelper
    {
        public static bool IsNullOrEmpty(IList list)
        {
            return (list == null || list.Count == 0);
        }
        
        public static IEnumerable<int> EnumerateWholeNumbers(int @from, int to, int step = 1) 
        {
            // Counts up when from ≤ to and down otherwise, including the far end when the step
            // lands on it; e.g. 5 to 1 with step 2 gives 5, 3, 1. The step must be positive.
            if (@from <= to) 
            {
                for (var current = @from; current <= to; current += step) 
                    yield return current;
            }
            else 
            {
                for (var current = @from; current >= to; current -= step) 
                    yield return current;
            }
        }
    }
}
