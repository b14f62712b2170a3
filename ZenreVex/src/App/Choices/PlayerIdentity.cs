/*
 * Protobuf-net message tying a long Id (tag 1) to an integer Seat (tag 2).
 */
using ProtoBuf;

namespace App.Choices {
	[ProtoContract]
	public class PlayerIdentity {

		private long id;
		
		private int seat;

		[ProtoMember(1)]
		public long Id {
			get { return this.id; }
			set { this.id = value; }
		}
		
		[ProtoMember(2)]
		public int Seat {
			get { return this.seat; }
			set { this.seat = value; }
		}
	}
}
