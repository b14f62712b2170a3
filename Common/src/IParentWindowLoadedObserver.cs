/*
 * Callback invoked with no arguments when the parent window has loaded.
 */
namespace Common {
	public interface IParentWindowLoadedObserver {
		void OnParentWindowLoaded();
	}
}
