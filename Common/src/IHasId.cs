/*
 * Identifier contracts: an int Id, or an Id of any type T.
 */
namespace Common {
	public interface IHasId {
		int Id { get; }
	}

	public interface IHasId<T> {
		T Id { get; }
	}
}
