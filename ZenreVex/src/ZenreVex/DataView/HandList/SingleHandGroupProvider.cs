/*
 * Hand group provider that gives every hand the same group, fixed by its constructor.
 */
using ZenreVex.Model;
using HandModels;

namespace ZenreVex.DataView.HandList
{
	public class SingleHandGroupProvider : IHandGroupProvider
	{
		private readonly FilterGroup _group;

		public SingleHandGroupProvider(FilterGroup group)
		{
			_group = group;
		}

		public FilterGroup GetGroup(HandRecord hand)
		{
			return _group;
		}
	}
}
