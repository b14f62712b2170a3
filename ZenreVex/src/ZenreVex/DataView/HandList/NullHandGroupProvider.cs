/*
 * Hand group provider that assigns no group to any hand.
 */
using ZenreVex.Model;
using HandModels;

namespace ZenreVex.DataView.HandList
{
	public class NullHandGroupProvider : IHandGroupProvider
	{
		public FilterGroup GetGroup(HandRecord hand)
		{
			return null;
		}
	}
}
