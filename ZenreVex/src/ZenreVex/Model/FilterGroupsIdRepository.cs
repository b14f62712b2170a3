/*
 * Maps filter and filter-group long ids to 16-bit short ids. The two repositories narrow
 * ShortIdRepository's int result to ushort, and each uses its own table. The test subclasses skip
 * the table and just cast the long id.
 */
namespace ZenreVex.Model
{
	public class FilterGroupsIdRepository : ShortIdRepository
	{
		public FilterGroupsIdRepository()
			: base("filter_groups_ids")
		{
		}

		public virtual ushort GetShort(int longId)
		{
			// New ids fit in a ushort at the default MaxPossibleShort, because CreateNewShortId
			// returns values below ushort.MaxValue.
			return (ushort)GetShortId(longId);
		}
	}

	public class FilterIdRepository : ShortIdRepository
	{
		public FilterIdRepository()
			: base("filters_ids")
		{
		}

		public virtual ushort GetShort(int longId)
		{
			return (ushort)this.GetShortId(longId);
		}
	}

	public class FilterIdRepositoryForTests : FilterIdRepository
	{
		public override ushort GetShort(int longId)
		{
			return (ushort)longId;
		}
	}

	public class FilterGroupsIdRepositoryForTests : FilterGroupsIdRepository
	{
		public override ushort GetShort(int longId)
		{
			return (ushort)longId;
		}
	}
}
