/*
 * Flat set of fields describing one filter for hand checks: its street actions, group ids,
 * position and preflop-hand masks, bet-sizing options, hand-strength data, and flags about its
 * last streets and preflop range.
 */
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.Hud;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using dalbeRel;
using NCalc;
using Range = ZenreVex.Common.Range;
using System;
using System.Collections;
using System.Collections.Generic;

namespace ZenreVex
{
	/// <summary>Provides fast access to all properties of filter for checking</summary>
	public class FilterCheckProxy {
		public List<StreetInFilter> StreetActions = new List<StreetInFilter>();
		public Filter BaseFilter;
		public ushort BaseFilterShortId;
		public int FilterGroupId;
		public FilterGroup FilterGroup;
		public ushort FilterGroupShortId;

		public List<ushort> FilterGroupsShortIdsHoldem;

		public List<ushort> FilterGroupsShortIdsOmaha;
		public List<ushort> BoardGroupsShortIds;

		/// <summary>
		/// Starts with every listed position set, so by default position is unrestricted.
		/// </summary>
		public Positions PlayersPosition = Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB;
		/// <summary>
		/// One bit per hold'em starting-hand class, 169 being 13 pairs plus 78 suited plus 78
		/// offsuit; all true allows every hand.
		/// </summary>
		public BitArray PreflopRangeMask = new BitArray(169, true);
		public ActionTypes? LastHerosActionTypeInFilter;
		public List<BetSizingOption> BetSizingOptions;
		public Streets? LastActionStreet;
		public Streets? LastHandSrengthStreet;
		public Streets? LastStreet;
		public bool RequireKnownHand;
		/// <summary>
		/// Computed from LastActionStreet on each read.
		/// </summary>
		public bool IsPreflopFilter => LastActionStreet == Streets.Preflop;
		public bool VsHeroFilter;
		public bool IsEmptyPreflopRange;
		public bool IsJustFullPreflopRange;
		public bool IsFullPreflopRange;
		public HandStrengthFilter HandStregthInFilter;
		public HandStrengthProxy HandStrengthProxy;
		public bool HasHandStrengthConditions;
		public bool UsesPlayersIds;
	}
}
