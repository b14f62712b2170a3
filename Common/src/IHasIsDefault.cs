/*
 * Exposes a boolean IsDefault check implemented as a method, not a property.
 */
namespace Common {
	public interface IHasIsDefault {
		bool IsDefault();
	}
}
