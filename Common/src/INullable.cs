/*
 * Exposes a read-only IsNull flag on the implementing object.
 */
namespace Common {
	public interface INullable {
		bool IsNull { get; }
	}
}
