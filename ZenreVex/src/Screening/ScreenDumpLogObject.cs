/*
 * A protobuf log entry for one dump, holding its receive time, raw bytes, the table window handle
 * and the dump checksum stored in Ticks.
 */
using Common;
using System;
using System.Windows;
using HandFrameBuilding;
using Placeholders;

namespace Screening
{
    [ProtoBuf.ProtoContract]
    public class ScreenDumpLogObject : LogObjectBase, IScreenLogObject
    {
        [ProtoBuf.ProtoMember(1)]
        public DateTime TimeReceived { get; set; }
        [ProtoBuf.ProtoMember(2)]
        public byte[] Data;
        [ProtoBuf.ProtoMember(3)]
        public int HWnd;
        [ProtoBuf.ProtoMember(4)]
        public long Ticks;

        public ScreenDumpLogObject()
        {

        }

        public ScreenDumpLogObject(DumpData dump, IntPtr tableHwnd)
        {
            TimeReceived = dump.Timestamp;
            Data = dump.Bytes;
            Ticks = dump.Checksum;
            // The explicit IntPtr-to-int conversion throws OverflowException when the handle does
            // not fit in 32 bits.
            HWnd = (int)tableHwnd;
        }
    }
}
