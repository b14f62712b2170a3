/*
 * A serialisable player-action message for a game number, carrying protobuf field tags 1 to 6. Its
 * text form prints the seat one-based and appends "All-in" only when flagged.
 */
using JalriVo;
using ProtoBuf;
using System;

namespace ZenreVex.Integration
{
	[ProtoContract]
	public class IntegratedActionMsg : IntegrationMessage, IIntegratedHandMsg
	{
		private long A;

		[ProtoMember(1)]
		public long GameNumber
		{
			get
			{
				return this.A;
			}
			set
			{
				this.A = value;
			}
		}

		[ProtoMember(2)]
		public int SeatNmb;

		[ProtoMember(3)]
		public ActionType? Type;

		[ProtoMember(4)]
		public bool? IsAllin;

		[ProtoMember(5)]
		public double? Amount;

		[ProtoMember(6)]
		public double Pot;

		public override string ToString()
		{
			// SeatNmb is zero-based here, so 0 prints "Seat 1". A null Type or Amount prints as
			// empty text.
			string text = $"ACTION (#{GameNumber}) Seat {SeatNmb + 1}: {Type} {Amount}";
			if (IsAllin.HasValue && IsAllin.Value)
			{
				text += " All-in";
			}
			text += $" Pot={Pot}";
			return text;
		}
	}
}
