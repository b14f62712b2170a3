using System;
using System.IO;
using System.Linq;
using System.Text;
using ByteReading;
using Common;
using ZenreVex.Common;
using ZenreVex.HandScreening;
using HandFrameBuilding;

namespace HudViews
{
	/// <summary>
	/// Reads protobuf wire data byte by byte: tags, varints and length-delimited fields, seeking
	/// forward or back.
	/// </summary>
	public class ProtoReader : ByteReader
	{
		public ProtoReader(byte[] s) : base(s)
		{
		}

		public static ProtoReader FromHexString(string s)
		{
			// A null string throws ArgumentNullException.
			byte[] input = s?.Trim().FromHexStringToBytes();

			if (input == null)
				throw new ArgumentNullException("bytesString");

			return new ProtoReader(input);
		}

		/// <summary>
		/// Decodes the current byte as a one-byte tag. Returns null at the end of data or when the
		/// wire type is above 5.
		/// </summary>
		WireTag? NextTag
		{
			get
			{
				if (!base.HasCurrent)
					return null;

				WireTag tag;
				if (WireTag.TryDecode(base.Current, out tag))
					return tag;
				else
					return null;
			}
		}

		/// <summary>
		/// Looks for byte 0x0A (field 1, length-delimited) with 0x08 (field 1, varint) three bytes
		/// later. Stops at the first whose total length is within from..to. A failed length read
		/// ends the search with false instead of continuing.
		/// </summary>
		public bool SeekFieldInRange(int from = 0, int to = int.MaxValue, int loopLimit = int.MaxValue)
		{
			while (base.HasCurrent && position <= loopLimit)
			{
				if (base.Current == 0xA && bytes.Length > Position + 3 && bytes[Position + 3] == 0x08)
				{
					int length;
					if (!ReadFieldLength(out length))
						return false;

					if (from <= length && length <= to)
						return true;
				}

				Advance2(1);
			}

			return false;
		}

		public virtual MemoryStream ReadPacketBody()
		{
			if (base.Current != PacketStartMarker)
				throw new InvalidOperationException("Find packet start first");

			int length;
			if (ReadFieldLength(out length))
				return base.ReadStream(length);
			else
				return null;
		}

		public new byte[] Current()
		{
			using (MemoryStream ms = ReadPacketBody())
				return ms?.ToArray();
		}

		public bool SeekField(int marker,
		                      int additionalMarker1 = 0,
		                      int additionalMarker2 = 0,
		                      int additionalMarker3 = 0,
		                      int additionalMarker4 = 0)
		{
			using (ReversibleScope holder = new ReversibleScope(this))
			{
				while (SeekTag(marker, ProtoFieldTypes.Varint))
				{
					// A tag byte preceded by a byte above 0x7F is the tail of an earlier varint,
					// not a real tag.
					if (base.HasPreviousByte && base.Previous > 0x7F)
					{
						Advance2(1);
						continue;
					}

					int currentPointer = Position;
					bool found = true;

					if (additionalMarker1 != 0 && (!Remaining() || !CanReadBack() || !NextTag.HasValue || NextTag.Value.FieldNumber != additionalMarker1))
						found = false;

					if (additionalMarker2 != 0 && found && (!Remaining() || !CanReadBack() || !NextTag.HasValue || NextTag.Value.FieldNumber != additionalMarker2))
						found = false;

					// The marker 1 and 2 checks move the reader, so the position is restored
					// before checks 3 and 4.
					Position = currentPointer;

					if (additionalMarker3 != 0 && found && (!base.HasPreviousByte || base.Previous > 0x7F || !SeekVarintTailChecked(additionalMarker3, 11, true) || !NextTag.HasValue || NextTag.Value.FieldNumber != additionalMarker3))
						found = false;

					if (additionalMarker4 != 0 && found && (!base.HasPreviousByte || base.Previous > 0x7F || !SeekVarintTailChecked(additionalMarker4, 11, true) || !NextTag.HasValue || NextTag.Value.FieldNumber != additionalMarker4))
						found = false;

					Position = currentPointer;

					if (found)
						return true;
					else
						Advance2(1);
				}

				// With no match, the reader returns to where the search began.
				holder.Rewind();
				return false;
			}
		}

		public bool SeekTag(int fieldNumber, ProtoFieldTypes fieldType)
		{
			return SeekTagKey(new WireTag
			                  {
				                  FieldNumber = fieldNumber,
				                  WireType = fieldType
			                  });
		}

		public bool SeekTagKey(WireTag tag)
		{
			// Success is judged only by whether a current byte remains after the sequence match.
			MatchSequence(tag.EncodeTag());

			return base.HasCurrent;
		}

		/// <summary>
		/// Always returns true. The position is rewound when no field could be skipped.
		/// </summary>
		public new bool Previous()
		{
			using (ReversibleScope holder = new ReversibleScope(this))
			{
				if (NextTag.HasValue && SkipLengthDelimited())
					return true;

				holder.Rewind();
				return true;
			}
		}

		public bool SkipLengthDelimited()
		{
			int length;
			// Steps over the tag (1 or 2 bytes) and a length prefix of up to 32767, then over the
			// body. For example, 0x12 0x05 followed by five bytes skips seven bytes in all.
			if (SavePosition().ReadShortInt32(out length, 0, 32767))
			{
				Advance2(length);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Checks the current tag only and does not move the reader.
		/// </summary>
		public new bool HasAtLeast(int fieldNumber)
		{
			return IsFieldTag(fieldNumber, ProtoFieldTypes.LengthDelimited);
		}

		public new bool ReadStream(int fieldNumber)
		{
			return IsFieldTag(fieldNumber, ProtoFieldTypes.Varint);
		}

		public bool IsFieldTag(int fieldNumber, ProtoFieldTypes fieldType)
		{
			WireTag tag;
			return base.HasCurrent && WireTag.TryDecode(base.Current, out tag) && tag.WireType == fieldType && tag.FieldNumber == fieldNumber;
		}

		/// <summary>
		/// The length is the whole field: header, then prefix, then body. For example, 0x0A 0x05
		/// gives 1 + 1 + 5 = 7. The reader is left at the field start. Throws when not on a tag.
		/// The prefix may be at most two bytes.
		/// </summary>
		public bool ReadFieldLength(out int length)
		{
			if (!NextTag.HasValue)
				throw new InvalidOperationException("Should be on the field start");

			int startPosition = position;
			int headerLength = NextTag.Value.GetHeaderLength();
			Advance2(headerLength);
			length = 0;

			long value;
			int valueLength;
			if (ReadInt64WithLength(out value, out valueLength, 0, long.MaxValue, 2))
			{
				length = (int)value + valueLength + headerLength;
				position = startPosition;
				return true;
			}

			position = startPosition;
			return false;
		}

		public bool ReadInt32InRange(out int number, int value = 0, int index = 5, int unconfirmed_value = 0, int valid_value = int.MaxValue)
		{
			return ReadInt32Raw(out number, value, index, unconfirmed_value, valid_value);
		}

		public bool ReadInt32Raw(out int number, int value = 0, int index = 5, int unconfirmed_value = 0, int valid_value = int.MaxValue)
		{
			long result = 0;

			if (ReadInt64InRange(out result, value, index, unconfirmed_value, valid_value))
			{
				number = (int)result;

				return true;
			}
			else
			{
				number = 0;

				return false;
			}
		}

		/// <summary>
		/// On failure the position is rewound.
		/// </summary>
		public bool ReadInt64InRange(out long number, int value = 0, int index = 9, long unconfirmed_value = 0, long valid_value = long.MaxValue)
		{
			using (ReversibleScope holder = new ReversibleScope(this))
			{
				if (ReadInt64Raw(out number, value, index, unconfirmed_value, valid_value))
					return true;

				holder.Rewind();
				return false;
			}
		}

		public bool ReadInt64Raw(out long number, int value = 0, int index = 9, long unconfirmed_value = 0, long valid_value = long.MaxValue)
		{
			number = 0;

			byte currentByte;
			int num7 = 0;
			// Bytes fill the array from its end, so the decoded span is its last num7 slots.
			byte[] array = new byte[index];

			while (base.CanReadBack())
			{
				currentByte = base.ReadBack();

				if (currentByte < 128 && num7 > 0)
				{
					break;
				}

				++num7;
				array[index - num7] = currentByte;

				if (num7 == index)
					break;
			}

			if (num7 == 0)
				return false;

			number = VarintCodec.ReadVarInt(array, num7, index - num7);

			if (unconfirmed_value <= number && number <= valid_value)
				return true;

			return false;
		}

		public new ValidatedValue<int> ReadBytes(int fieldNumber)
		{
			int value;
			if (IsFieldTag(fieldNumber, ProtoFieldTypes.Varint) && Remaining() && ReadInt32Range(out value, 0, int.MaxValue))
				return new ValidatedValue<int>(value);

			return null;
		}

		public new ValidatedValue<int> Next()
		{
			int value;
			if (ReadInt32Range(out value, 0, int.MaxValue))
				return new ValidatedValue<int>(value);

			return null;
		}

		public bool TryReadInt32(out int number)
		{
			number = 0;

			using (ReversibleScope holder = new ReversibleScope(this))
			{
				if (ReadNextInt32(out number))
					return true;

				holder.Rewind();
				return false;
			}
		}

		public bool ReadNextInt32(out int number)
		{
			number = 0;

			return Remaining() && ReadInt32Range(out number, 0, int.MaxValue);
		}

		public new bool HasPreviousByte()
		{
			return NextTag.HasValue && Remaining() && EnumerateBytes(9);
		}

		public new bool HasCurrent()
		{
			using (ReversibleScope holder = new ReversibleScope(this))
			{
				if (Remaining())
					return true;

				holder.Rewind();
				return false;
			}
		}

		public new bool Remaining()
		{
			if (!NextTag.HasValue)
				return false;

			WireTag tag = NextTag.Value;
			Advance2(tag.FieldNumber < 16 ? 1 : 2);

			if (tag.WireType == ProtoFieldTypes.LengthDelimited && !HasNext())
				return false;

			return true;
		}

		public new ProtoReader SavePosition()
		{
			WireTag tag = NextTag.Value;
			Advance2(tag.FieldNumber < 16 ? 1 : 2);

			return this;
		}

		public new bool RestorePosition()
		{
			return EnumerateBytes(1);
		}

		public new bool ReadToEnd()
		{
			return EnumerateBytes(2);
		}

		public new bool HasNext()
		{
			return EnumerateBytes(3);
		}

		public new bool CanReadBack()
		{
			return EnumerateBytes(5);
		}

		/// <summary>
		/// Steps over one varint, continuing while bytes have the high bit set. Returns false when
		/// there is no byte to read.
		/// </summary>
		public new bool EnumerateBytes(int maxBytes = 9)
		{
			int startPosition = position;
			int count = 0;
			byte current = 0;

			if (!base.HasNext())
				return false;

			do
			{
				current = base.ReadAdvance();
				count++;
			}
			while (count < maxBytes && current > 127 && base.HasNext());

			if (count == maxBytes && current > 127)
			{
				position = startPosition;
				return false;
			}

			return true;
		}

		/// <summary>
		/// One varint byte holds only 0..127.
		/// </summary>
		public bool ReadSmallInt32(out int number, int min = 0, int max = 127)
		{
			return ReadInt32Bounded(out number, 1, min, max);
		}

		/// <summary>
		/// Two bytes are needed because 255 encodes as 0xFF 0x01.
		/// </summary>
		public bool ReadByteSizedInt32(out int number, int min = 0, int max = 255)
		{
			return ReadInt32Bounded(out number, 2, min, max);
		}

		public bool ReadShortInt32(out int number, int min = 0, int max = 32767)
		{
			return ReadInt32Bounded(out number, 2, min, max);
		}

		public bool ReadWideInt32(out int number, int min = 0, int max = 32767)
		{
			return ReadInt32Bounded(out number, 3, min, max);
		}

		public bool ReadInt32Range(out int number, int min = 0, int max = int.MaxValue)
		{
			return ReadInt32Bounded(out number, 5, min, max);
		}

		public bool ReadInt64Small(out long number, int min = 0, int max = int.MaxValue)
		{
			return ReadInt64Bounded(out number, min, max, 9);
		}

		public bool ReadInt32Bounded(out int number, int maxBytes, int min = int.MinValue, int max = int.MaxValue)
		{
			long value = 0;
			bool result = ReadInt64Bounded(out value, min, max, maxBytes);
			number = (int)value;

			return result;
		}

		public bool ReadInt64Bounded(out long number, int min = 0, long max = long.MaxValue, int maxBytes = 9)
		{
			int length;
			return ReadInt64WithLength(out number, out length, min, max, maxBytes);
		}

		/// <summary>
		/// Reads at most maxBytes bytes. A value still continuing at that limit, or outside
		/// min..max, rewinds and returns false. For example, 0xAC 0x02 gives 300 with length 2.
		/// </summary>
		public bool ReadInt64WithLength(out long number, out int length, int min = 0, long max = long.MaxValue, int maxBytes = 9)
		{
			if (!base.HasNext())
			{
				number = 0;
				length = 0;
				return false;
			}

			using (ReversibleScope holder = new ReversibleScope(this))
			{
				byte current = 0;
				number = 0;
				byte[] buffer = new byte[maxBytes];
				length = 0;

				do
				{
					buffer[length] = current = base.ReadAdvance();
					length++;
				}
				while (current > 127 && base.HasNext() && length < maxBytes);

				if (current > 127 && length == maxBytes)
				{
					holder.Rewind();
					return false;
				}

				number = VarintCodec.ReadVarInt(buffer, length, 0);

				if (min <= number && number <= max)
					return true;

				holder.Rewind();
				return false;
			}
		}

		/// <summary>
		/// Moves to the end of the buffer.
		/// </summary>
		public new ProtoReader ReadBack()
		{
			Position = bytes.Length;

			return this;
		}

		bool CheckTag()
		{
			return base.Current.GetWireType() == ProtoFieldTypes.LengthDelimited;
		}

		/// <summary>
		/// Steps back one byte at a time. From the third byte on, it returns true once the gathered
		/// bytes, in forward order, encode length. Gives up after iterationSize bytes.
		/// </summary>
		public new bool SetRange(int length, int iterationSize = int.MaxValue)
		{
			int i = 0;
			byte[] priorBytes = new byte[1024];

			while (base.HasPreviousByte)
			{
				HasBytesBehind(1);

				priorBytes[i] = base.Current;

				i++;
				if (i >= 3)
					if (VarintCodec.IsVarIntField(Enumerable.Reverse(priorBytes.GetRange(0, i)).ToArray(), length))
						return true;

				if (i >= iterationSize)
					return false;
			}

			return false;
		}

		/// <summary>
		/// Matches from the second byte on. With loose set, the byte before the match must be below
		/// 128, so the match starts on a varint boundary.
		/// </summary>
		public bool SeekVarintTailChecked(int length, int iterationSize = 11, bool loose = true)
		{
			int i = 0;
			byte[] priorBytes = new byte[1024];

			while (base.HasPreviousByte)
			{
				HasBytesBehind(1);

				priorBytes[i] = base.Current;

				i++;
				if (i >= 2)
					if (VarintCodec.IsVarIntField(Enumerable.Reverse(priorBytes.GetRange(0, i)).ToArray(), length, 9, int.MaxValue))
						if (!loose || base.Previous < 128)
							return true;

				if (i >= iterationSize)
					return false;
			}

			return false;
		}

		/// <summary>
		/// Reads the sequence of ASCII digits starting at the current position
		/// </summary>
		public bool ReadDigits(out string value)
		{
			value = null;

			// Returns true only when at least one digit is followed by a non-digit. Reaching the
			// end of data returns false.
			while (base.HasNext())
			{
				if (48 <= base.Current && base.Current <= 57)
					value = value + (char)base.Current;
				else
					return value != null;

				base.ReadAdvance();
			}

			return false;
		}

		/// <summary>
		/// Finds the first string in a defined field
		/// </summary>
		public bool ReadStringField(int marker, out string value)
		{
			value = null;

			if (!IsFieldTag(marker, ProtoFieldTypes.LengthDelimited))
				return false;

			SavePosition();

			int size;
			// Strings longer than 255 bytes are rejected. A truncated string returns false with
			// the reader already moved.
			if (ReadByteSizedInt32(out size, 0, 255))
			{
				byte[] nameBytes = new byte[size];

				for (int index = 0; index < size; index++)
				{
					if (!base.HasNext())
						return false;

					nameBytes[index] = base.ReadAdvance();
				}

				value = Encoding.UTF8.GetString(nameBytes, 0, size);

				return true;
			}

			return false;
		}

		/// <summary>
		/// Searches the required <see cref="Enum.IsDefined"/>-value inside a field
		/// </summary>
		public bool ReadEnumField<T>(int marker, out T value)
		{
			int enumIntValue;
			// The value must be a single byte in 0..127 and defined in T.
			if (IsFieldTag(marker, ProtoFieldTypes.Varint)
			    && Remaining()
			    && ReadSmallInt32(out enumIntValue, 0, 127)
			    && EnumHelper.GetValues<T>().Cast<int>().Contains(enumIntValue))
			{
				value = enumIntValue.Cast<T>();
				return true;
			}

			value = default(T);
			return false;
		}

		public new ProtoReader HasBytesBehind(int count = 1)
		{
			StepBack(count);

			return this;
		}

		public new ProtoReader CanStepBack()
		{
			base.SavePosition();
			return this;
		}

		public new ProtoReader ResetRange()
		{
			base.RestorePosition();
			return this;
		}

		public ProtoReader Advance2(int shift)
		{
			Advance(shift);
			return this;
		}

		/// <summary>
		/// 0x0A is the tag of field 1, length-delimited.
		/// </summary>
		protected static byte PacketStartMarker = 0xA; // 00001 010
		static char[] numbers = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
	}
}
