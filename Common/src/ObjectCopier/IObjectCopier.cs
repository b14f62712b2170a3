/*
 * Contract for producing a copy of a value of type T.
 */
namespace Common.ObjectCopier {
	public interface IObjectCopier {
		T Clone<T>(T source);
	}
}
