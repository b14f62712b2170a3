/*
 * Holds ints without duplicates, adding only values not present and ignoring removal of absent
 * ones.
 */
using System.Collections.Generic;
using System.Linq;
using Common;

namespace HandModels
{
    public class UniqueIntList
    {
        /// <summary>
        /// The clone gets its own list, so later adds or removes do not affect the source.
        /// </summary>
        public UniqueIntList Clone()
        {
            return new UniqueIntList
            {
                Items = Items.ToList()
            };
        }

        public void AddAll(IEnumerable<int> values)
        {
            values.ForEach(Add);
        }

        public void Remove(int i)
        {
            Items.RemoveIfExists(i);
        }

        private void Add(int i)
        {
            Items.AddIfNotContains(i);
        }

        public List<int> Items = new List<int>();
    }
}
