/*
 * Holds a set of holdem preflop grid cells in two forms. PreflopHandNumbers is a list of cell
 * indexes and is the only member protobuf serializes. Range is an array of flags indexed by cell,
 * built from that list on first read and then cached. The bool[] constructor and AddHandNumber
 * update both forms together. Range is not rebuilt when PreflopHandNumbers is later assigned, so
 * the list has to be set before Range is first read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using dalbeRel;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Properties;
using ProtoBuf;

namespace ZenreVex.Poker.Entities
{
    [ProtoContract]
    public class PreflopRangeHoldem : IEquatable<PreflopRangeHoldem>
    {
        private bool[] _range;

        /// <summary>
        /// Wire field 1. After deserialization only this list is filled, and Range is derived from
        /// it when needed.
        /// </summary>
        [ProtoMember(1)]
        public List<byte> PreflopHandNumbers { get; set; } = new List<byte>();

        public bool[] Range
        {
            get 
            { 
                // The first read builds the array from the list and keeps it; later reads return
                // that same array.
                return _range ?? (_range = ToBoolArray(PreflopHandNumbers));
            }

            private set
            {
                _range = value;
            }
        }

        public PreflopRangeHoldem()
        {
        }

        public PreflopRangeHoldem(bool[] range)
        {
            if (range == null)
                throw new ArgumentNullException("range");

            if (range.Length != Constants.CellsInHoldemPreflopRange)
                throw new ArgumentException(string.Format("{0} can't be initialized by array with length = {1}.",
                    nameof(PreflopRangeHoldem), range.Length), "range");

            // Both forms come from one array. Range keeps the caller's array reference, so later
            // changes made through that array show in Range but not in PreflopHandNumbers.
            Range = range;
            PreflopHandNumbers = ToHandNumbers(range).ToList();
        }

        public bool IsEmpty
        {
            get { return PreflopHandNumbers.Count == 0; }
        }

        public bool IsFull
        {
            get { return PreflopHandNumbers.Count == Constants.CellsInHoldemPreflopRange; }
        }

        public bool IsAllPairs
        {
            get
            {
                // There are 13 pair cells, so a count of 13 with every pair cell set means the
                // range holds exactly the pairs.
                return PreflopHandNumbers.Count == 13 &&
                       PreflopRangeHelper.EnumeratePairCellNumbers().All(x => Range[x]);
            }
        }

        /// <summary>
        /// Turns a list of cell indexes into a flag array. A null list gives an array with every
        /// flag false, and duplicate ids just set the same flag again. An id at or above the array
        /// length throws IndexOutOfRangeException.
        /// </summary>
        public static bool[] ToBoolArray(List<byte> preflopHandsIds)
        {
            var range = new bool[Constants.CellsInHoldemPreflopRange];
            if (preflopHandsIds != null)
                foreach (var id in preflopHandsIds)
                    range[id] = true;

            return range;
        }

        /// <summary>
        /// Yields the set cell indexes in ascending order. Because this is an iterator, the
        /// argument checks run only when enumeration starts, not when the method is called.
        /// </summary>
        public static IEnumerable<byte> ToHandNumbers(bool[] range)
        {
            if (range == null)
                throw new ArgumentNullException("range");

            if (range.Length != Constants.CellsInHoldemPreflopRange)
                throw new ArgumentException(string.Format("Preflop range should have length {0} but {1}",
                    Constants.CellsInHoldemPreflopRange, range.Length));

            for (var i = 0; i < range.Length; i++)
                if (range[i])
                    yield return (byte)i;
        }

        /// <summary>
        /// Returns false and changes nothing if the cell is already present, which keeps the list
        /// free of duplicates. A negative number passes the guard and throws
        /// IndexOutOfRangeException when Range is indexed.
        /// </summary>
        public bool AddHandNumber(int handNumber)
        {
            if (handNumber >= Constants.CellsInHoldemPreflopRange)
                throw new ArgumentException(
                    string.Format("Invalid Holdem preflop range hand number {0}. Should be less than {1}",
                        handNumber, Constants.CellsInHoldemPreflopRange));
            // Reading Range here builds it from the list first if it is not cached yet, so cells
            // loaded through PreflopHandNumbers are taken into account.
            if (Range[handNumber])
                return false;

            PreflopHandNumbers.Add((byte)handNumber);
            Range[handNumber] = true;
            return true;
        }


        public string ToRangeString()
        {
            if (IsFull)
                return Properties.Poker.AllHands;
            // Lists the cells from highest to lowest index as grid abbreviations joined by ", ". A
            // full range uses the AllHands resource text instead.
            return PreflopHandNumbers.SortBy(x => -x).AggregateToStr((x) => PreflopDiagramHelper.ToPreflopCellAbbr(x), ", ");
        }

        public bool Equals(PreflopRangeHoldem other)
        {
            if (other == null)
                return false;
            // Comparing the counts first is a cheap early reject before the two flag arrays are
            // compared.
            return PreflopHandNumbers.Count == other.PreflopHandNumbers.Count &&
                PreflopRangeHelper.AreRangesEqual(Range, other.Range);
        }

        public override bool Equals(object obj)
        {
            // Casts without a type check. Another type throws InvalidCastException, while null
            // casts to null and returns false.
            return Equals((PreflopRangeHoldem)obj);
        }

        public override int GetHashCode()
        {
            // XOR of the ids does not depend on list order, which matches Equals. For example, {1,
            // 2} and {2, 1} get the same hash.
            var res = 13042;
            foreach (var id in PreflopHandNumbers)
            {
                res ^= id;
            }
            return res;
        }
    }
}
