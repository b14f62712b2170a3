/*
 * Two small holders that tie a filter group either to a hand id or to a full hand record, each
 * filled by its constructor.
 */
namespace ZenreVex.DataView.HandList
{
	public class HandIdGrouped
	{
		public int HandId;
		public ZenreVex.Model.FilterGroup Group;

		public HandIdGrouped(int handId, Model.FilterGroup group)
		{
			HandId = handId;
			Group = group;
		}
	}

	public class HandGrouped
	{
		public HandModels.HandRecord Hand;
		public ZenreVex.Model.FilterGroup Group;

		public HandGrouped(HandModels.HandRecord hand , ZenreVex.Model.FilterGroup group)
		{
			Hand = hand;
			Group = group;
		}
	}
}
