/*
 * List-and-details contract: create a new item and react to an item's deletion.
 */
namespace Common {
	public interface IListAndDetailsViewModel<T> {
		T Create();

		void OnDelete(T item);
	}
}
