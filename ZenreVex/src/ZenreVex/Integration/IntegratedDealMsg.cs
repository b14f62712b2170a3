/*
 * A serialisable deal message with street, board string and pot. Its derived street and its text
 * form are computed on demand and not serialised.
 */
using dalbeRel;
using ZenreVex.Common;
using JalriVo.Common;
using ProtoBuf;

namespace ZenreVex.Integration
{
	[ProtoContract]
	public class IntegratedDealMsg : IntegrationMessage, IIntegratedHandMsg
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
		public IntegratedMessageStreets Street;

		[ProtoMember(3)]
		public string Board;

		[ProtoMember(4)]
		public double Pot;

		/// <summary>
		/// Carries no ProtoMember, so it is recomputed from Street on each read.
		/// </summary>
		public Streets H2nStreet => this.Street.ToH2nStreet();

		public override string ToString()
		{
			// A null Board formats as empty brackets.
			return string.Format("DEAL (#{0}) {1} [{2}] Pot={3}", GameNumber, Street, Board?.SplitCards(" "), Pot);
		}
	}
}
