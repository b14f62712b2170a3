/*
 * Lazy collection for hands shown in tabs: each report row's sequence number is used to load the
 * hand from the database when the row is needed. The focused-player provider given at construction
 * names the player for each loaded hand. It is also copied into the contexts of the replayer id
 * list built from all report rows, so the replayer focuses the same player.
 */
using System.Collections.Generic;
using ZenreVex.Common;
using ZenreVex.Common.Controls.ViewModels;
using ZenreVex.Database;
using ZenreVex.DataView.Controls;
using ZenreVex.DataView.HandList;
using ZenreVex.Model;
using Common;
using HandModels;

namespace ZenreVex.DataView.HandsTabs
{
	public class HandsInTabLazyCollection : ScrollableLazyObservableCollection<Placeholders.HandRecord, HandInTabsData>, IReplayerHandListProvider
	{
		private readonly List<Placeholders.HandRecord> _reportHandDatas;
		/// <summary>
		/// Read-only access to the provider passed to the constructor; this is the provider each
		/// loaded hand and replayer entry uses.
		/// </summary>
		public IFocusedPlayerProvider _iFocusedPlayerProvider
		{
			get { return _iIFocusedPlayerProvider; }
		}

		private readonly IFocusedPlayerProvider _iIFocusedPlayerProvider;


		/// <summary>
		/// Items come from the report rows, with no preloaded values and the main log session.
		/// </summary>
		public HandsInTabLazyCollection(List<Placeholders.HandRecord> reportHandDatas, IFocusedPlayerProvider iIFocusedPlayerProvider) : base(reportHandDatas, null, LogSessions.Main)
		{
			_reportHandDatas = reportHandDatas;
			_iIFocusedPlayerProvider = iIFocusedPlayerProvider;
		}

		



		public override HandInTabsData LoadItem(Placeholders.HandRecord reportHandData)
		{
			var hand = HandsFromDatabaseProvider.GetHand(reportHandData.Sequence);
			if (hand == null)
				return null;

			// Reads the nickname directly from the provider's result, so the provider must not
			// return null here.
			return new HandInTabsData(hand, _iFocusedPlayerProvider.GetFocusedPlayer(hand).Nickname,this);
		}

		/// <summary>
		/// For right hand list in replayer
		/// </summary>
		public List<HandIdViewProps> GetReplayerHandList(HandRecord hand)
		{
			// Converts every report row, loaded or not, into a replayer id entry.
			return _reportHandDatas.ToList(ConvertToHandIdViewProps);
		}

		protected HandIdViewProps ConvertToHandIdViewProps(Placeholders.HandRecord data)
		{
			// The nested initializers set members on the Context and Options objects that the new
			// entry already holds, so each new entry must create both. Date display is turned off
			// for replayer entries.
			return new HandIdViewProps
			{
				HandId = data.Sequence,
				Context =
				{
					IFocusedPlayerProvider = _iFocusedPlayerProvider,
					ReplayerHandListProvider = this
				},
				Options = {DisplayDatePlayed = false}
			};
		}
		

		public List<HandViewProps> GetReplayerInitialHands(HandRecord hand)
		{
			// Takes the hand props of the items present at call time.
			return this.ToList(h => h.HandViewProps);
		}
	}
}
