/*
 * Change notification contracts: an untyped event with object, and a covariant typed one.
 */
using System;

namespace Common {
	public interface IHasChangedEvent {
		event Action<object> Changed;
	}

	public interface IHasChangedEvent<out T> {
		event Action<T> Changed;
	}
}
