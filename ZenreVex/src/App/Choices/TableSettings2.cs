/*
 * Protobuf-net message of five table settings, seat limits, ante level, rounds and a long timeout,
 * under tags 1 to 5. The wire format keys on these tag numbers, so changing one breaks reading of
 * data already encoded.
 */
using ProtoBuf;

namespace App.Choices {
	[ProtoContract]
	public class TableSettings2 {

		private int maxSeats;
		
		private int minSeats;
		
		private int anteLevel;
		
		private int rounds;
		
		private long timeout;

		[ProtoMember(1)]
		public int MaxSeats {
			get { return this.maxSeats; }
			set { this.maxSeats = value; }
		}
		
		[ProtoMember(2)]
		public int MinSeats {
			get { return this.minSeats; }
			set { this.minSeats = value; }
		}
		
		[ProtoMember(3)]
		public int AnteLevel {
			get { return this.anteLevel; }
			set { this.anteLevel = value; }
		}
		
		[ProtoMember(4)]
		public int Rounds {
			get { return this.rounds; }
			set { this.rounds = value; }
		}
		
		[ProtoMember(5)]
		public long Timeout {
			get { return this.timeout; }
			set { this.timeout = value; }
		}
	}
}
