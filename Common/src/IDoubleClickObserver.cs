/*
 * Callback contract notified with no arguments when a double click occurs.
 */
namespace Common {
	public interface IDoubleClickObserver {
		void OnDoubleClick();
	}
}
