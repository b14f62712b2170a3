/*
 * Small value type holding two booleans, Case and Opp, and printing both in ToString.
 */
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;
using dalbeRel;

namespace ZenreVex
{
	public struct CaseOpp  {
		public bool Case;
		public bool Opp;

		public CaseOpp(bool @case, bool opp) {
			this.Case = @case;
			this.Opp = opp;
		}

		public override string ToString() => $"Case={Case}; Opp={Opp}"; 
	}
}
