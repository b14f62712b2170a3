/*
 * Exposes a ServerConnection together with a database name string.
 */
namespace Common {
	public interface IConnectionProvider {
		ServerConnection ServerConnection { get; }
		string DatabaseName { get; }
	}
}
