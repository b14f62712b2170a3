/*
 * Protobuf-net message pairing a long Timestamp with an integer Kind, under tags 1 and 2.
 */
using ProtoBuf;

namespace App.Choices {
	[ProtoContract]
	public class TimedEvent {

		private long timestamp;
		
		private int kind;

		[ProtoMember(1)]
		public long Timestamp {
			get { return this.timestamp; }
			set { this.timestamp = value; }
		}
		
		[ProtoMember(2)]
		public int Kind {
			get { return this.kind; }
			set { this.kind = value; }
		}
	}
}
