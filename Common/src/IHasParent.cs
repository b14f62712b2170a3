/*
 * Exposes a settable parent reference typed as plain object.
 */
namespace Common {
	public interface IHasParent {
		object Parent { get; set; }
	}
}
