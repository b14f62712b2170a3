/*
 * Protobuf-net message pairing one long HandId (tag 1) with an array of long SeatIds (tag 2).
 */
using ProtoBuf;

namespace App.Choices {
	[ProtoContract]
	public class HandIds {

		private long handId;
		
		private long[] seatIds;

		[ProtoMember(1)]
		public long HandId {
			get { return this.handId; }
			set { this.handId = value; }
		}
		
		[ProtoMember(2)]
		public long[] SeatIds {
			get { return this.seatIds; }
			set { this.seatIds = value; }
		}
	}
}
