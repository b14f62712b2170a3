/*
 * Predicate contract: Hits returns true when an object matches; contravariant in T.
 */
namespace Common {
	public interface IObjectFilter<in T> {
		bool Hits(T obj);
	}
}
