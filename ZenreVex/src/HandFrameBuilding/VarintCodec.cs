/*
 * Encodes and decodes integers as groups of 7 bits, lowest group first, and checks whether a byte
 * array starts with a protobuf field of a given number and wire type. The readers ignore the 0x80
 * continuation bit and take the group count from the array length or an explicit count.
 * EncodeVarInt sets that bit on every byte except the last. The two field checks run a ProtoReader
 * over the array.
 */
using System.Collections.Generic;
using Common;
using ZenreVex.HandScreening;
using HudViews;

namespace HandFrameBuilding
{
    public class VarintCodec
    {
        /// <summary>
        /// Reads from the last byte back to the first, shifting left by 7 each time. Example:
        /// {0xAC, 0x02} gives 2, then 2&lt;&lt;7 | 0x2C = 300. A count of 0 means the whole array.
        /// </summary>
        public static long ReadVarInt(byte[] bytes, int count = 0, int offset = 0)
        {
            long value = 0;
            if (count == 0)
            {
                count = bytes.Length;
            }
            for (int i = count - 1; i >= 0; i--)
            {
                value = value << 7 | (bytes[i + offset] & 0x7F);
            }
            return value;
        }

        public static long ReadVarIntList(List<byte> bytes)
        {
            long value = 0;
            for (int i = bytes.Count - 1; i >= 0; i--)
            {
                value = value << 7 | (bytes[i] & 0x7F);
            }
            return value;
        }

        /// <summary>
        /// Example: 300 gives 0x2C then 2, and the first byte gets 0x80, giving {0xAC, 0x02}. Zero
        /// or a negative value leaves the loop unrun and yields an empty array.
        /// </summary>
        public static byte[] EncodeVarInt(int value)
        {
            var buffer = new byte[9];
            int remaining = value;
            int length = 0;
            while (remaining > 0)
            {
                buffer[length] = (byte)(remaining & 0x7F);
                remaining >>= 7;
                length++;
            }
            buffer = buffer.GetRange(0, length);
            for (int i = 0; i < length - 1; i++)
            {
                buffer[i] |= 0x80;
            }
            return buffer;
        }

        /// <summary>
        /// After the tag check it reads two non-negative integers, discards the first, and accepts
        /// only if the second equals the bytes still unread.
        /// </summary>
        public static bool IsLengthDelimitedField(byte[] bytes, int fieldNumber)
        {
            if (bytes.Length < 3)
            {
                return false;
            }
            var reader = new ProtoReader(bytes);
            if (!reader.IsFieldTag(fieldNumber, ProtoFieldTypes.LengthDelimited))
            {
                return false;
            }
            return reader.ReadInt32Range(out _, 0, int.MaxValue)
                   && reader.ReadInt32Range(out int length, 0, int.MaxValue)
                   && length == ((ByteReading.ByteReader)reader).Remaining;
        }

        /// <summary>
        /// Arrays shorter than two bytes are rejected. The second read is limited to maxBytes bytes
        /// and to values up to maxValue.
        /// </summary>
        public static bool IsVarIntField(byte[] bytes, int fieldNumber, int maxBytes = 9, int maxValue = int.MaxValue)
        {
            if (bytes.Length < 2)
            {
                return false;
            }
            var reader = new ProtoReader(bytes);
            if (!reader.ReadStream(fieldNumber))
            {
                return false;
            }
            return reader.ReadWideInt32(out _, 0, 32767)
                   && reader.ReadInt32Bounded(out _, maxBytes, int.MinValue, maxValue);
        }
    }
}
