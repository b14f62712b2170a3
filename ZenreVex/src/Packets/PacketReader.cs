/*
 * Extends ProtoReader with searches for protobuf-framed data inside raw byte dumps.
 * FindPacketStart scans a fixed window for the start field, and ReadPacketBody must follow it
 * because it checks that the reader sits on the start marker. ReadPacket chains both calls and
 * deserializes. The other members match fixed byte sequences, read a bounded enum value or pull a
 * game number out of digits near a marker.
 */
using System;
using System.IO;
using System.Linq;
using App.Choices;
using ByteReading;
using ZenreVex.Common;
using HandModels;
using HudViews;
using ProtoBuf;

namespace Packets
{
	public class PacketReader : HudViews.ProtoReader
	{
		/// <summary>
		/// The start search begins 1000 bytes in and covers 4096 bytes.
		/// </summary>
		private const int SearchOffset = 1000;
		private const int SearchLength = 4096;

		/// <summary>
		/// Fixed sequences tried by TryReadFlag and ConsumeHeader; in TryReadFlag the header is
		/// index 0 and the prefix index 1.
		/// </summary>
		private static byte[] HeaderMarker = { 50, 50, 50, 50, 50, 50, 50, 50, 50, 50, 50, 34 };
		public static byte[] PrefixMarker = { 16, 5, 26, 0, 34, 0, 42, 0, 50, 0, 56, 1 };
		/// <summary>
		/// Computed once per process as the upper bound for ReadEnumValue.
		/// </summary>
		private static int MaxEnumValue = EnumHelper.GetValues<LetterCaseSet>().Max(v => (int)v);

		public PacketReader(byte[] bytes) : base(bytes)
		{
		}

		public override MemoryStream ReadPacketBody()
		{
			// Precondition: FindPacketStart must have left the reader on the start marker.
			if (((ByteReader)this).Current != PacketStartMarker)
				throw new InvalidOperationException("Find packet start first");

			CanStepBack();
			int length;
			if (ReadFieldLength(out length))
			{
				if (SkipLengthDelimited())
				{
					int start = Position;
					while (ReadStream(2) || ReadStream(3))
						Advance2(2);

					int value;
					// When a value between 10000 and 100000000 follows within 10 bytes of start,
					// the body is widened by the bytes walked; e.g. length 200 with 6 bytes walked
					// reads 206 bytes. Otherwise exactly length bytes are read.
					if (ReadStream(4) && Position - start < 10 && Advance2(1).ReadInt32Range(out value, 10000, 100000000))
						return ((ByteReader)ResetRange()).ReadStream(length + Position - start);
				}

				return ((ByteReader)ResetRange()).ReadStream(length);
			}

			// Null when the field length cannot be read.
			return null;
		}

		public bool TryReadFlag(out bool flag)
		{
			flag = false;
			int index;
			if (MatchAnyOf(out index, new[] { HeaderMarker, PrefixMarker }))
			{
				// Reports which sequence matched; returns false with flag false when neither does.
				flag = index == 1;
				return true;
			}

			return false;
		}

		public bool ConsumeHeader()
		{
			MatchSequence(HeaderMarker);
			// Returns whether a byte remains after the attempt; the match result itself is not
			// returned.
			return HasCurrent();
		}

		public bool FindPacketStart()
		{
			return SeekFieldInRange(SearchOffset, SearchLength, 256);
		}

		public ValidatedValue<LetterCaseSet> ReadEnumValue()
		{
			int value;
			// Accepts only 0 through MaxEnumValue; anything else returns null.
			if (ReadInt32Range(out value, 0, int.MaxValue) && value <= MaxEnumValue)
				return new ValidatedValue<LetterCaseSet>((LetterCaseSet)value);

			return null;
		}

		public bool FindPattern(int fieldNumber, int first = 0, int second = 0, int third = 0, int fourth = 0)
		{
			return SeekField(fieldNumber, first, second, third, fourth);
		}

		public bool IsDelimited()
		{
			return Remaining();
		}

		public bool TryReadGameNumber(out long gameNumber)
		{
			string digits;
			long number;
			// Looks back for a two-byte marker, then within 20 bytes for one of five bytes, then
			// reads the digits after it. long.TryParse fails on overflow, so an over-long digit
			// run gives false and 0.
			if (MatchBackward(new byte[] { 232, 1 }) &&
			    MatchWithin(20, new byte[] { 10, 11, 9, 8, 12 }) &&
			    Advance2(1).ReadDigits(out digits) &&
			    long.TryParse(digits, out number))
			{
				gameNumber = number;
				return true;
			}

			gameNumber = 0;
			return false;
		}

		public RoomStateChange ReadPacket()
		{
			if (FindPacketStart())
			{
				using (MemoryStream stream = ReadPacketBody())
				{
					try
					{
						RoomStateChange packet = Serializer.Deserialize<RoomStateChange>(stream);
						// Only packets with Room set count; exceptions and room-less packets both
						// yield null.
						if (packet?.Room != null)
							return packet;
					}
					catch (Exception)
					{
						// not a valid packet
					}
				}
			}

			return null;
		}
	}
}
