/*
 * Callback receiving a file path after that file is processed.
 */
namespace Common {
	public interface IProcessedFileObserver {
		void OnFileProcessed(string filePath);
	}
}
