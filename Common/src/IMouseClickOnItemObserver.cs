/*
 * Callback receiving the clicked item, typed as plain object.
 */
namespace Common {
	public interface IMouseClickOnItemObserver {
		void OnMouseClickOnItem(object item);
	}
}
