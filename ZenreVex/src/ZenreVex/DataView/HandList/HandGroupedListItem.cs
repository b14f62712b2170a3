/*
 * Settable holder that pairs a hand with a hero name, its filter group and the view context used
 * to show it.
 */
using ZenreVex.DataView.Controls;
using ZenreVex.Model;
using HandModels;

namespace ZenreVex.DataView.HandList
{
	public class HandGroupedListItem
	{
		public HandRecord Hand { get; set; }
		public string Heroname { get; set; }
		public FilterGroup Group { get; set; }
		public HandViewContext Context { get; set; }
	}
}
