/*
 * Anything carrying a readable and writable string Name property.
 */
namespace Common {
	public interface IHasName {
		string Name { get; set; }
	}
}
