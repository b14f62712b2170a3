/*
 * Exposes an EditExecute operation that takes no arguments and returns nothing.
 */
namespace Common {
	public interface IHasEditExecute {
		void EditExecute();
	}
}
