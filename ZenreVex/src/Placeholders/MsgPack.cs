/*
 * Supplies a 32-bit FNV-1a string hash and three attributes that only hold values: Marker holds
 * none, Data holds one or more bytes and Tag holds a single byte.
 */
using System;

namespace Placeholders
{
    internal sealed class StringHasher
    {
        /// <summary>
        /// Null hashes to 0, and an empty string returns the offset basis 2166136261 unchanged.
        /// </summary>
        internal static uint ComputeHash(string value)
        {
            uint hash;
            if (value == null)
            {
                hash = 0u;
            }
            else
            {
                hash = 2166136261u;
                for (int i = 0; i < value.Length; i++)
                {
                    // Each UTF-16 char is XORed in before the multiply, which wraps modulo 2^32 in
                    // the default unchecked context.
                    hash = ((uint)value[i] ^ hash) * 16777619u;
                }
            }
            return hash;
        }
    }
    [Marker]
    internal sealed class MarkerAttribute : Attribute
    {
        public MarkerAttribute()
        {
        }
    }
    [Marker]
    internal sealed class DataAttribute : Attribute
    {
        public readonly byte[] Values;
        public DataAttribute(byte value)
        {
            this.Values = new byte[]
            {
                value
            };
        }
        public DataAttribute(byte[] values)
        {
            this.Values = values;
        }
    }
    [Marker]
    internal sealed class TagAttribute : Attribute
    {
        public readonly byte Value;
        public TagAttribute(byte value)
        {
            this.Value = value;
        }
    }
}
