/*
 * Protobuf-net message grouping PlayerIdentity entries, each an id with a seat, under one integer
 * GroupId; it has no logic.
 */
using ProtoBuf;

namespace App.Choices {
	[ProtoContract]
	public class PlayerGroup {

		private int groupId;
		
		private PlayerIdentity[] players;

		[ProtoMember(1)]
		public int GroupId {
			get { return this.groupId; }
			set { this.groupId = value; }
		}
		
		[ProtoMember(2)]
		public PlayerIdentity[] Players {
			get { return this.players; }
			set { this.players = value; }
		}
	}
}
