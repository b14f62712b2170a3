/*
 * Generic Changed event carrying a T, shaped like IHasChangedEvent<T> but invariant.
 */
using System;

namespace Common {
	public interface IHaveChangedNotification<T> {
		event Action<T> Changed;
	}
}
