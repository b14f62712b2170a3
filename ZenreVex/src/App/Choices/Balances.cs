/*
 * Protobuf-net message holding three long figures, Start, Current and Net, under wire tags 1 to 3;
 * it carries no logic.
 */
using ProtoBuf;

namespace App.Choices {
	[ProtoContract]
	public class Balances {

		private long start;
		
		private long current;
		
		private long net;

		[ProtoMember(1)]
		public long Start {
			get { return this.start; }
			set { this.start = value; }
		}
		
		[ProtoMember(2)]
		public long Current {
			get { return this.current; }
			set { this.current = value; }
		}
		
		[ProtoMember(3)]
		public long Net {
			get { return this.net; }
			set { this.net = value; }
		}
	}
}
