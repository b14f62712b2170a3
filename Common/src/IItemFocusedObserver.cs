/*
 * Callback receiving, typed as object, the item that gained focus.
 */
namespace Common {
	public interface IItemFocusedObserver {
		void OnItemFocused(object item);
	}
}
