/*
 * Exposes an object's children as an untyped sequence of object.
 */
using System.Collections.Generic;

namespace Common {
	public interface IParent {
		IEnumerable<object> GetChildren();
	}
}
