/*
 * Per-room options serialized with protobuf: hero name, preferred seats by table size, an optional
 * time-zone shift in hours and a directory for saved live hands.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ProtoBuf;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.Config
{
    [ProtoContract]
    public class RoomOptions
    {
        [ProtoMember(1)]
        public Rooms Room;
        [ProtoMember(2)]
        public string HeroName;
        [ProtoMember(3)]
        public List<PreferedSeatOption> SeatOptions = new List<PreferedSeatOption>();
        [ProtoMember(4)]
        public int? CustomTimeZoneShiftHrs;
        [ProtoMember(5)]
        public string LiveHandsSavingDirectory;

        public int GetPreferedSeat(int tableSize)
        {
            // An exact table size wins; otherwise the closest size is used. For options with sizes
            // 6 and 9 and a request for 8, there is no exact match, |6-8|=2 and |9-8|=1, so the
            // seat of the 9 entry is returned.
            return (SeatOptions.FirstOrDefault(s => s.TableSize == tableSize) ?? SeatOptions.FirstWithMinValue(s => Math.Abs(s.TableSize - tableSize))).PreferedSeat;
        }
    }
}
