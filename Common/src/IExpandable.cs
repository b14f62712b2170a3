/*
 * Marks an object whose expanded or collapsed state can be read and set.
 */
namespace Common {
	public interface IExpandable {
		bool IsExpanded { get; set; }
	}
}
