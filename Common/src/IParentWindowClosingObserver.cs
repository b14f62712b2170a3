/*
 * Callback invoked with no arguments when the parent window is closing.
 */
namespace Common {
	public interface IParentWindowClosingObserver {
		void OnParentWindowClosing();
	}
}
