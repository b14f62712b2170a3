using System.Collections.Generic;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataView.HandList;
using ZenreVex.Model;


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
	}
}
