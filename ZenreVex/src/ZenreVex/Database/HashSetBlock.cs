/*
 * Stores game numbers for duplicate checks. HashNumbers pairs a HashSetBlock with the lowest and
 * highest values added, so Contains rejects out-of-range numbers before scanning any set.
 * HashSetBlock spreads its items over a list of HashSets and opens a new set once the current one
 * holds more than MaxSize items.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Database
{
    public class HashNumbers
    {
        /// <summary>
        /// These start inverted, so an empty instance contains nothing: no number satisfies
        /// MinValue &lt;= n &lt;= MaxValue until one is added.
        /// </summary>
        public long MinValue = long.MaxValue;
        public long MaxValue = long.MinValue;


        public HashSetBlock<long> Values = new HashSetBlock<long>();

        public bool Contains(long nmbToCheck)
        {
            return MinValue <= nmbToCheck && nmbToCheck <= MaxValue && Values.Contains(nmbToCheck);
        }

        public void Add(long valueToAdd)
        {
            Values.Add(valueToAdd);
            UpdateMinMax(valueToAdd);
        }

        /// <summary>
        /// Widens the bounds to include the value and also puts the value into Values.
        /// </summary>
        public void UpdateMinMax(long value)
        {
            Values.Add(value);
            if (value > MaxValue)
            {
                MaxValue = value;
            }

            if (value < MinValue)
            {
                MinValue = value;
            }
        }
    }

    public class HashSetBlock<T>
    {
        public List<HashSet<T>> HashSets = new List<HashSet<T>>();
        private HashSet<T> currentHashSet;
        public int MaxSize = 5000000;

        public HashSetBlock()
        {
            this.currentHashSet = new HashSet<T>();
            this.HashSets.Add(this.currentHashSet);
        }

        public void Add(T obj)
        {
            try
            {
                // The size is checked before adding, so the current set reaches MaxSize + 1 items
                // before a new one starts. Earlier sets are kept and still searched by Contains.
                // Add does not look in earlier sets, so a value already stored in one of them is
                // stored again.
                if (this.currentHashSet.Count > this.MaxSize)
                {
                    this.currentHashSet = new HashSet<T>();
                    this.HashSets.Add(this.currentHashSet);
                }

                this.currentHashSet.Add(obj);
            }
            catch (Exception)
            {
                //ignore
            }
           
        }

        /// <summary>
        /// Scans the sets in order and stops at the first one that holds the value.
        /// </summary>
        public bool Contains(T obj)
        {
            return this.HashSets.Any(h => h.Contains(obj));
        }
    }
}
