/*
 * Callback contract invoked with no arguments once something has loaded.
 */
namespace Common {
	public interface ILoadedObserver {
		void OnLoaded();
	}
}
