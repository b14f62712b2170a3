/*
 * Converts between bool arrays and BitArray bit by bit. It also searches for a given bit value and
 * fills every element of a bool array with one value.
 */
using System.Collections;

namespace Common
{
    public static class BitArrayExtensions
    {
        public static bool Contains(this BitArray bits, bool value)
        {
            // This is a linear scan; an empty BitArray returns false for either value.
            for (int i = 0; i < bits.Length; ++i)
                if (bits.Get(i) == value)
                    return true;

            return false;
        }

        public static bool[] SetToAll(this bool[] array, bool value)
        {
            for (int i = 0; i < array.Length; ++i)
                array[i] = value;

            // Returns the same array it filled in place, so calls can be chained.
            return array;
        }

        public static BitArray ToBitArray(this bool[] bits)
        {
            BitArray ba = new BitArray(bits.Length);
            for (int i = 0; i < bits.Length; ++i)
                ba.Set(i, bits[i]);

            return ba;
        }

        public static bool[] ToBoolArray(this BitArray bits)
        {
            // Count equals Length for a BitArray, so the copy covers every bit.
            bool[] bools = new bool[bits.Count];
            for (int i = 0; i < bits.Count; ++i)
                bools[i] = bits.Get(i);

            return bools;
        }
    }
}
