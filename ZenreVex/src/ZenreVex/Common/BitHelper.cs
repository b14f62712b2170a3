/*
 * Extension methods that pack small fields, booleans and nullable booleans into the bits of byte,
 * int and long values. A field is addressed by a start index (its lowest bit) and a bit count.
 * Getters shift right and mask; setters clear the field and OR the new bits in. A nullable bool
 * takes two bits: startIndex+1 says whether a value is present and startIndex holds the value.
 */
namespace ZenreVex.Common
{
    public static class BitHelper
    {
        public static byte GetBits(this byte value, int bitCount, int startIndex = 0)
        {
            // Example: for value 0b101100, 3 bits from index 2, the shift gives 0b1011 and the
            // mask 0b111 leaves 3.
            return (byte)(value >> startIndex & (1 << bitCount) - 1);
        }
        
        public static int GetBits(this int value, int bitCount, int startIndex = 0)
        {
            return value >> startIndex & (1 << bitCount) - 1;
        }
        
        public static long GetBits(this long value, int bitCount, int startIndex = 0)
        {
            return value >> startIndex & (1 << bitCount) - 1;
        }

        public static int SetBits(this int value, int bitsToSet, int bitsCount, int startIndex)
        {
            // bitsToSet is not masked, so it must fit in bitsCount bits or it overwrites the bits
            // above the field.
            return (int) (ClearBits(value, bitsCount, startIndex) | (long) bitsToSet << startIndex);
        }
        
        public static long SetBits(this long value, long bitsToSet, int bitsCount, int startIndex)
        {
            return value.ClearBits(bitsCount, startIndex) | bitsToSet << startIndex;
        }
        
        public static long ClearBits(this long value, int bitCount, int startIndex)
        {
            return value & (long.MaxValue ^ (long) ((1 << bitCount) - 1) << startIndex);
        }

        public static int PushBits(this int value, int bitsToSet, int bitCount)
        {
            // Shifts the value up to make room in the low bits and ORs the new ones in; e.g. 0b10
            // pushed with 1 over 1 bit gives 0b101.
            return value << bitCount | bitsToSet;
        }
        
        public static long Increment(this long value, int bitCount, int startIndex, int delta = 1)
        {
            // The sum is written back unmasked, so a field that overflows carries into the bits
            // above it.
            var bits = value.GetBits(bitCount, startIndex) + delta;
            return value.SetBits(bits, bitCount, startIndex);
        }
        
        public static bool GetBoolFromBits(this int value, int startIndex = 0)
        {
            return (value.GetBits(1, startIndex) & 1) > 0;
        }
        
        public static int SetBool(this int bits, int startIndex, bool value)
        {
            return bits.SetBits(value ? 1 : 0, 1, startIndex);
        }
        
        public static bool GetBoolFromBits(this long value, int startIndex = 0)
        {
            return (value.GetBits(1, startIndex) & 1) > 0;
        }
        
        public static long SetBool(this long bits, int startIndex, bool value)
        {
            return bits.SetBits(value ? 1 : 0, 1, startIndex);
        }
        
        public static bool? GetNullableBoolFromBits(this int bits, int startIndex = 0)
        {
            return bits.GetBoolFromBits(startIndex + 1) 
                ? bits.GetBoolFromBits(startIndex) 
                : (bool?)null;
        }
        
        public static bool? GetNullableBoolFromBits(this long bits, int startIndex = 0)
        {
            return bits.GetBoolFromBits(startIndex + 1) 
                ? bits.GetBoolFromBits(startIndex) 
                : (bool?)null;
        }

        public static int SetNullableBool(this int bits, bool? value, int startIndex = 0)
        {
            // Sets the presence bit, then the value bit: at index 0, true gives 0b11, false 0b10
            // and null 0b00.
            return bits
                .SetBits(value.HasValue ? 1 : 0, 1, startIndex + 1)
                .SetBits(value != null && (bool) value ? 1 : 0, 1, startIndex);
        }
        
        public static long SetNullableBool(this long bits, bool? value, int startIndex = 0)
        {
            return bits.SetBits( (value.HasValue ? 1 : 0), 1, startIndex + 1)
                .SetBits(value != null && (bool) value ? 1 : 0, 1, startIndex);
        }

        public static int GetBitsCount(this int bits, bool bitValue = true)
        {
            var count = 0;

            // Walks bit positions up to the highest set bit; e.g. 0b1010 has two ones and two
            // zeros. Zero or negative input yields 0.
            for (var f = 1; f > 0 && f <= bits; f <<= 1)
            {
                count += bitValue ? (f & bits) > 0 ? 1 : 0 : (f & bits) > 0 ? 0 : 1;
            }

            return count;
        }
        
        /// <summary>
        /// The left shift is cut back to a byte before shifting right, so only the last count bits
        /// of the value remain.
        /// </summary>
        public static int LastBits(this byte value, int count)
        {
            // Example: 0b10110110 with count 3 gives 0b110, that is 6.
            return (byte)(value << (8 - count)) >> (8 - count);
        }
    }
}
