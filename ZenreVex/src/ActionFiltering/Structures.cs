using ZenreVex.Integration;
using ZenreVex.Poker;
using System;
using System.Collections.Generic;

namespace ActionFiltering
{
    /// <summary>
    /// Room settings of a table process
    /// </summary>
    public class TableRoomInfo
    {
        /// <summary>
        /// Poker room
        /// </summary>
        public Rooms Room;

        /// <summary>
        /// Process name
        /// </summary>
        public string ProcessName;

        /// <summary>
        /// Is enabled
        /// </summary>
        public bool IsEnabled = true;

        /// <summary>
        /// Android emulator list
        /// </summary>
        public List<AndroidEmulators> Emulators = new List<AndroidEmulators>() { AndroidEmulators.Nox, AndroidEmulators.Momo };
    }

    /// <summary>
    /// Package structure
    /// </summary>
    public class IpcPacket
    {
        /// <summary>
        /// Window handle
        /// </summary>
        public IntPtr WindowHandle;

        /// <summary>
        /// Sequence number
        /// </summary>
        public long Sequence;

        /// <summary>
        /// Packet data
        /// </summary>
        public byte[] Payload;

        /// <summary>
        /// Constructor
        /// </summary>
        public IpcPacket()
        {

        }

        /// <summary>
        /// Reads the packet from the stream
        /// </summary>
        public IpcPacket(System.IO.BinaryReader reader)
        {
            // Layout is int32 handle, int32 sequence, int32 length, then the payload bytes, read
            // little-endian by BinaryReader.
            WindowHandle = new IntPtr(reader.ReadInt32());
            // Only 32 bits are read, even though the field is a long.
            Sequence = reader.ReadInt32();
            int dataLength = reader.ReadInt32();
            // A negative length throws. A stream that ends early returns fewer bytes instead of
            // throwing.
            Payload = reader.ReadBytes(dataLength);
        }
    }

    /// <summary>
    /// Package structure
    /// </summary>
    public class IpcPacketWithRoom
    {
        /// <summary>
        /// Window handle
        /// </summary>
        public readonly IntPtr WindowHandle;

        /// <summary>
        /// Poker room
        /// </summary>
        public Rooms Room;

        /// <summary>
        /// Packet data
        /// </summary>
        public byte[] Payload;

        /// <summary>
        /// Reads the packet from the stream
        /// </summary>
        public IpcPacketWithRoom(System.IO.BinaryReader reader)
        {
            // Same layout, except the second int32 is a room enum value cast without a range
            // check.
            WindowHandle = new IntPtr(reader.ReadInt32());
            Room = (Rooms)(reader.ReadInt32());
            int dataLength = reader.ReadInt32();
            Payload = reader.ReadBytes(dataLength);
        }
    }
}
