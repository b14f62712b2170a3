/*
 * Protobuf-net message holding an integer Low and High under tags 1 and 2, with no check on their
 * order.
 */
using ProtoBuf;

namespace App.Choices {
	[ProtoContract]
	public class RangeInfo {

		private int low;
		
		private int high;

		[ProtoMember(1)]
		public int Low {
			get { return this.low; }
			set { this.low = value; }
		}
		
		[ProtoMember(2)]
		public int High {
			get { return this.high; }
			set { this.high = value; }
		}
	}
}
