using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.Model
{
	[ProtoContract]
	public class ActionRow
	{
		/// <summary>
		/// Default ctor for proto-buf.
		/// </summary>
		public ActionRow()
		{
		}
		
		public ActionRow(params ActionInFilter[] actions)
		{
			this.Actions = actions.ToList();
		}

		[ProtoMember(1)]
		public List<ActionInFilter> Actions = new List<ActionInFilter>();

		/// <summary>
		/// Only action types feed the key, so rows differing in other settings share it.
		/// </summary>
		public string GetActionsHash() => 
			Actions.AggregateToStr(h => h.Type.ToShortAbr());

		public bool IsDefault() => this.Actions.Count == 0;

		public bool Overlaps(ActionRow other, out int overlapStartingIndex)
		{
			// Stays 0 whenever false is returned.
			overlapStartingIndex = 0;
			
			// Actions in the other are less than ours - stop comparing. There's no way the other actions line
			// overlap with this one.
			if (other.Actions.Count < this.Actions.Count)
			{
				return false;
			}
			
			if (other.Actions.Count > this.Actions.Count)
			{
				// If 'other' has more actions than 'this', either both of them or neither of them
				// have to have a x80% or x100% reg/fish parameter. Otherwise, keep the old check rules.
				if (other.Actions.Any(h => h.OverlapHelper.ContainsRegFishPars) !=
				    this.Actions.Any(h => h.OverlapHelper.ContainsRegFishPars))
				{
					return false;
				}
			}
			
			// Slides this row over other as a contiguous window; with 2 actions here and 4 there,
			// starts 0, 1 and 2 are tried, and the first full match wins.
			for (var start = 0; start <= (other.Actions.Count - this.Actions.Count); start++)
			{
				var wasSuccessful = true;
				for (var k = 0; k < this.Actions.Count; k++)
				{
					if (!this.Actions[k].Overlaps(other.Actions[start + k]))
					{
						wasSuccessful = false;
						break;
					}
				}

				if (wasSuccessful)
				{
					overlapStartingIndex = start;
					return true;
				}
			}

			return false;
		}

		public override string ToString() => Actions.AggregateToStr(h => h.ToString(), "; ");
	}

}
