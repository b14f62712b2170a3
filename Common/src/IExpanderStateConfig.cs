/*
 * Readable and writable expanded flag plus a Save call for that setting.
 */
namespace Common {
	public interface IExpanderStateConfig {
		bool IsExpanded { get; set; }
		void Save();
	}
}
