/*
 * Formats bytes as hexadecimal or Base64 text, and parses space-separated hex text back into
 * bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Common
{
    public static class BytesExtensions
    {
        public static string ToHexString(this byte[] bytes)
        {
            // BitConverter joins bytes with dashes, so {0x0A, 0xFF} gives "0A-FF", which becomes
            // "0A FF".
            return BitConverter.ToString(bytes).Replace("-", " ");
        }

        public static string ToHexString(this byte b)
        {
            return BitConverter.ToString(new[] { b });
        }

        public static string ToHexString(this List<byte> bytes)
        {
            return BitConverter.ToString(bytes.ToArray()).Replace("-", " ");
        }

        public static string ToBase64String(this byte[] bytes)
        {
            return Convert.ToBase64String(bytes);
        }

        public static byte[] FromHexStringToBytes(this string str)
        {
            // Expects the "XX XX" layout that ToHexString produces, with a pair starting at each
            // index divisible by 3. For example, "0A FF" reads positions 0 and 3 and gives {0x0A,
            // 0xFF}.
            return Enumerable.Range(0, str.Length)
                .Where(x => x % 3 == 0)
                .Select(x => Convert.ToByte(str.Substring(x, 2), 16))
                .ToArray();
        }
    }
}
