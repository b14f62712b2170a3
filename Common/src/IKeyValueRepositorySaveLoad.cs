/*
 * Key-value store contract: save one value under a key, load all values as list.
 */
using System.Collections.Generic;

namespace Common {
	public interface IKeyValueRepositorySaveLoad<TKey, TValue> {
		void Save(TKey key, TValue value);
		List<TValue> LoadAll();
	}
}
