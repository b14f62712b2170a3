/*
 * Event data carrying a hand, a filter and per-player results.
 */
using Common;
using HandModels;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using dalbeRel;
using NCalc;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex
{
	public class HitedHandEventArgs : EventArgs  {
		public HandRecord Hand;
		public Filter Filter;
		public List<PlayerHitResult> PlayersResults = new List<PlayerHitResult>();
		/// <summary>
		/// Picks the first result with Hit set, else the first with Case, else the first with Opp,
		/// in list order. Returns null when none qualify or the list is empty.
		/// </summary>
		public PlayerHitResult GetBestResult() {
			var first = PlayersResults.FirstOrDefault(h => h.HitCaseOpp.Hit);
			if (first != null) {
				return first;
			}

			var second = PlayersResults.FirstOrDefault(h => h.HitCaseOpp.Case);
			if (second != null) {
				return second;
			}

			var third = PlayersResults.FirstOrDefault(h => h.HitCaseOpp.Opp);
			if (third != null) {
				return third;
			}

			return null;
		}
	}
}
