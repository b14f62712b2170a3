/*
 * Exposes one untyped CloneAndReplaceExecute operation whose result is returned as object.
 */
namespace Common {
	public interface IHasCloneAndReplaceExecute {
		object CloneAndReplaceExecute();
	}
}
