/*
 * Maps integer keys to lists of doubles and finds which key's list holds a given value, compared
 * with IsAlmostEqual at 1e-06, reporting a key only when exactly one list matches.
 */
using System.Collections.Generic;
using System.Linq;
using Common;

namespace HandModels
{
    public class ValueIndex
    {
        public Dictionary<int, List<double>> valuesByKey = new Dictionary<int, List<double>>();

        public void AddValues(int x, IEnumerable<double> axis)
        {
            // Add throws if x is already a key.
            valuesByKey.Add(x, axis.ToList());
        }

        public bool HasSingleMatch(double x) => valuesByKey.Count(pair => pair.Value.Any(f => f.IsAlmostEqual(x, 1e-06))) == 1;

        public int? FindSingleKey(double x)
        {
            var keys = valuesByKey.Where(pair => pair.Value.Any(f => f.IsAlmostEqual(x, 1e-06))).ToList(pair => pair.Key);

            // Returns null both when no key matches and when two or more keys match.
            return keys.Count == 1 ? keys[0] : (int?) null;
        }
    }
}
