using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Common
{
    public static class MonitoredHotKeyStateExtensions
    {
        /// <summary>
        /// Whether any two of the states share a key.
        /// </summary>
        public static bool IsIntersecting(this IList<MonitoredHotKeyState> states)
        {
            return states.Where((s, i) => states.Skip(i + 1).Any(s.IntersectsWith)).Any();
        }
    }
}
