/*
 * Callbacks for an approaching full garbage collection and for its completion.
 */
namespace Common {
	public interface IGCNotifierObserver {
		void OnFullGCApproach();
		void OnFullGCCompleted();
	}
}
