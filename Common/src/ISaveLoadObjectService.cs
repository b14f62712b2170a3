/*
 * Saves and loads objects of any type by file path, with plain and Try variants.
 */
namespace Common {
	public interface ISaveLoadObjectService {
		T TryLoadObject<T>(string path);
		T LoadObject<T>(string path);
		void SaveObject<T>(string path, T obj);
		bool TrySaveObject<T>(string path, T obj);
	}
}
