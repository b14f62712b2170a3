/*
 * Parses a protobuf RoomStateChange out of a raw dump and measures how closely the dump's bytes
 * match the last packet that parsed successfully. Parse finds the packet start with PacketReader,
 * reads the body and deserializes it. On success it keeps the body bytes, the dump and the start
 * position in instance fields, so each call is compared against the most recent success. No
 * comparison is made until one packet has parsed.
 */
using System;
using System.IO;
using App.Choices;
using Packets;
using Placeholders;
using ProtoBuf;

namespace HandFrameBuilding
{
	public class PacketParser
	{
		/// <summary>
		/// Holds the most recent successful packet; it is not cleared when a later dump fails to
		/// parse.
		/// </summary>
		public RoomStateChange ParsedPacket;

		private DumpData _lastDump;
		/// <summary>
		/// Offset where the last successful packet started, used as the compare point when a dump
		/// shows no start.
		/// </summary>
		private int _lastPosition;
		private byte[] _lastPacketBytes;

		/// <summary>
		/// Returns a null packet when no start is found or deserialization fails or yields null.
		/// The comparison stays null until some earlier or current call has succeeded.
		/// </summary>
		public (RoomStateChange, DumpComparisonResult) Parse(DumpData scPacketDump, TableContext tableCtx)
		{
			if (scPacketDump == null)
				throw new ArgumentNullException(nameof(scPacketDump));

			PacketReader reader = new PacketReader(scPacketDump.Bytes);
			DumpComparisonResult comparison = null;
			RoomStateChange packet = null;
			int position = 0;
			bool isStartFound = false;

			if (reader.FindPacketStart())
			{
				isStartFound = true;
				position = reader.Position;
				using (MemoryStream stream = reader.ReadPacketBody())
				{
					try
					{
						packet = Serializer.Deserialize<RoomStateChange>(stream);
						if (packet != null)
						{
							ParsedPacket = packet;
							stream.Seek(0, SeekOrigin.Begin);
							// ToArray copies the whole stream contents, which become the reference
							// bytes for later comparisons.
							_lastPacketBytes = stream.ToArray();
							_lastDump = scPacketDump;
							_lastPosition = position;
						}
					}
					catch (Exception)
					{
						// a dump that holds no valid packet is compared against the last one below
					}
				}
			}

			if (_lastPacketBytes != null)
			{
				// isFlagged records whether this dump had its own packet start.
				comparison = new DumpComparisonResult { isFlagged = isStartFound };
				// Without a start in this dump, the bytes at the old packet's offset are compared
				// instead.
				reader.SeekClamped(isStartFound ? position : _lastPosition);
				for (int i = 0; i < _lastPacketBytes.Length; i++)
				{
					// Positions past the end of the dump count as differences, so equalCount plus
					// differCount always equals the stored length; e.g. 10 stored bytes with 6
					// left gives at most 6 equal and at least 4 differing.
					if (!((ByteReading.ByteReader)reader).HasAtLeast(i + 1))
						comparison.differCount++;
					else if (reader.GetBuffer[reader.Position + i] == _lastPacketBytes[i])
						comparison.equalCount++;
					else
						comparison.differCount++;
				}
			}

			return (packet, comparison);
		}
	}
}
