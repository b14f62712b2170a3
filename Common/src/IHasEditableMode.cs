/*
 * Exposes a settable flag telling whether the object is in edit mode.
 */
namespace Common {
	public interface IHasEditableMode {
		bool IsInEditMode { get; set; }
	}
}
