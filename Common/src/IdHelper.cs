using System;
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// New ids for entities and profiles.
    /// </summary>
    public static class IdHelper
    {
        private static readonly Random Random = new Random();

        /// <summary>
        /// A random positive id; 0 stays free to mean "none".
        /// </summary>
        public static int GenerateUniqueId()
        {
            lock (Random)
            {
                return Random.Next(1, int.MaxValue);
            }
        }

        /// <summary>
        /// The smallest id from 1 up that is not in usedIds, for ids stored in a byte or short.
        /// </summary>
        public static int GenerateUniqueShortId(List<int> usedIds)
        {
            var id = 1;
            while (usedIds.Contains(id))
                id++;

            return id;
        }
    }
}
