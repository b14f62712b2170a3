/*
 * Protobuf log entry for one received screen message, holding its receive time, payload bytes and
 * table window handle.
 */
using System;
using HandFrameBuilding;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using Placeholders;

namespace ZenreVex.HandScreening
{
    [ProtoBuf.ProtoContract]
    public class ScreenLogObject : LogObjectBase, IScreenLogObject
    {
        [ProtoBuf.ProtoMember(1)]
        public DateTime TimeReceived { get; set; }
        [ProtoBuf.ProtoMember(2)]
        public byte[] Data;
        [ProtoBuf.ProtoMember(3)]
        public int HWnd;

        public ScreenLogObject()
        {

        }

        public ScreenLogObject(RawMessage screen, IntPtr tableHwnd)
        {
            this.TimeReceived = screen.ReceivedAt;
            this.Data = screen.Payload;
            // The IntPtr-to-int conversion throws OverflowException for handles beyond 32 bits.
            this.HWnd = (int)tableHwnd;
        }
    }
}
