/*
 * Packet event data: the raw bytes, header, endpoints, timestamps and sequence number, plus result
 * types that group packets extracted from a buffer.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace JalriVo
{
    public class PacketReceivedEventArgs : EventArgs
    {
        public byte[] Header;
        /// <summary>
        /// Reads Source.Address, so this throws NullReferenceException when Source is unset;
        /// IPDestination behaves the same way for Destination.
        /// </summary>
        public string IPSource
        {
            get
            {
                return this.Source.Address.ToString();
            }
        }
        public string IPDestination
        {
            get
            {
                return this.Destination.Address.ToString();
            }
        }

        public byte[] Bytes;
        public IPEndPoint Source;
        public IPEndPoint Destination;

        public DateTime CreatedTimeStamp;
        public DateTime PushedTimeStamp;

        public uint SequenceNumber;
        public DateTime DateAddedToBuffer;

        public override string ToString()
        {
            // Reads Bytes.Length, so Bytes must be set before logging.
            return $"{this.Bytes.Length} bytes, #{this.SequenceNumber}, {this.Source} -> {this.Destination} created at {this.CreatedTimeStamp} pushed at {this.PushedTimeStamp}";
        }

        /// <summary>
        /// A shallow copy: the Header and Bytes arrays and both endpoint objects are shared with
        /// the original, so changes to them show through both instances.
        /// </summary>
        public PacketReceivedEventArgs Clone()
        {
            return new PacketReceivedEventArgs
            {
                Header = this.Header,
                Bytes = this.Bytes,
                Source = this.Source,
                Destination = this.Destination,
                CreatedTimeStamp = this.CreatedTimeStamp,
                PushedTimeStamp = this.PushedTimeStamp,
                SequenceNumber = this.SequenceNumber,
                DateAddedToBuffer = this.DateAddedToBuffer,
            };
        }
    }

    /// <summary>
    /// Pairs a packet split result with the packets extracted from a buffer.
    /// </summary>
    public class PacketBufferExtractResult
    {
        public PacketSplitResult PacketSplit;
        public List<PacketReceivedEventArgs> ExtractedPackets;
    }
}
