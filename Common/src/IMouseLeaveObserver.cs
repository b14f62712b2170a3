/*
 * Callback invoked with no arguments when the mouse leaves.
 */
namespace Common {
	public interface IMouseLeaveObserver {
		void OnMouseLeave();
	}
}
