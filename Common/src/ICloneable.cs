/*
 * Untyped and generic clone contracts, separate from the framework's System.ICloneable.
 */
namespace Common {
	public interface ICloneable {
		object Clone();
	}

	public interface ICloneable<T> {
		T Clone();
	}
}
