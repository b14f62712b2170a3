/*
 * Defines five enums whose members all start at 1, so none has a zero member and a
 * default-initialized field of any of these types holds an unnamed value.
 */
namespace HandModels
{
	public enum Priority
	{
		Rank1 = 1,
		Rank2 = 2,
		Rank3 = 3,
		Rank4 = 4,
		Rank5 = 5,
		Rank6 = 6,
		Rank7 = 7,
		Rank8 = 8,
		Rank9 = 9,
		Rank10 = 10,
		Rank11 = 11,
		Rank12 = 12,
		Rank13 = 13,
		Rank14 = 14,
	}

	public enum Direction
	{
		Side1 = 1,
		Side2 = 2,
		Side3 = 3,
		Side4 = 4,
		Side5 = 5,
		Side6 = 6,
	}

	public enum Mode
	{
		Phase1 = 1,
		Phase2 = 2,
		Phase3 = 3,
	}

	public enum Speed2
	{
		Gear1 = 1,
		Gear2 = 2,
		Gear3 = 3,
		Gear4 = 4,
	}

	public enum Format
	{
		Layout1 = 1,
		Layout2 = 2,
		Layout3 = 3,
		Layout4 = 4,
		Layout5 = 5,
	}
}
