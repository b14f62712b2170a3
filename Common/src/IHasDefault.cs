/*
 * Supplies a default instance of T through its Default method.
 */
namespace Common {
	public interface IHasDefault<T> {
		T Default();
	}
}
