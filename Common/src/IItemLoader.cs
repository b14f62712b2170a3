/*
 * Loads a value for a key; contravariant in key, covariant in value.
 */
namespace Common {
	public interface IItemLoader<in TKey, out TValue> {
		TValue LoadItem(TKey player);
	}
}
