/*
 * Two margin restriction modes: None and LeftTop.
 */
namespace Common {
	public enum MarginRestrictionTypes
	{
		None,
		LeftTop
	}
}
