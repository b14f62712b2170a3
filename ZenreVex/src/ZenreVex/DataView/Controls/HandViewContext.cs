using System.Collections.Generic;
using System.Linq;
using ZenreVex.Analyzing;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataView.HandList;
using ZenreVex.Model;
using ZenreVex.Poker;


namespace ZenreVex.DataView.Controls
{
	public class HandViewContext
	{
		public IReplayerHandListProvider ReplayerHandListProvider;
		public List<NoteGroup> NoteGroups;
		public int FilterId;
		public Filter CustomFilter;

		private Filter _filter;

		/// <summary>
		/// Resolved once and cached: CustomFilter first, otherwise looked up by FilterId. Later
		/// changes to either field are ignored.
		/// </summary>
		public Filter Filter => _filter ?? (_filter = CustomFilter ?? FilterId.GetFilter());
		public ConfigHandView Config;
		public bool IsMarkedHandsList;
		public IFocusedPlayerProvider IFocusedPlayerProvider;

		public bool DetectPlayerBasedOnFilter;
		public bool DetectPlayerIfHeHitedFilterOpps;
		public ActionTypes? DetectedByFilterPlayerHitedAction;
		public int? DetectedByFilterPlayerPocketHandCellNmb;

		/// <summary>
		/// With detection on, the first player the filter hits in the hand (or who had its opportunity,
		/// when that is asked for) with the asked hit action and pocket hand cell; null otherwise.
		/// </summary>
		public string DetectPlayer(HandModels.HandRecord hand)
		{
			if (!DetectPlayerBasedOnFilter || hand == null || Filter == null)
				return null;

			var results = new HandAnalyzer(hand).CheckFilterExtraData(new FilterCheckProxyConverter().Convert(Filter));
			return results?.FirstOrDefault(r =>
				(r.Value.HitCaseOpp.Hit || DetectPlayerIfHeHitedFilterOpps && r.Value.HitCaseOpp.Opp)
				&& (DetectedByFilterPlayerHitedAction == null || r.Value.HitedAction?.Type == DetectedByFilterPlayerHitedAction)
				&& (DetectedByFilterPlayerPocketHandCellNmb == null || hand.FindPlayer(r.Key)?.GetHoldemPocketCards()?.GetPreflopCellNmb() == DetectedByFilterPlayerPocketHandCellNmb)).Key;
		}
	}
}
