using Microsoft.Practices.Prism.Events;

namespace Common.CompositeEvents {
	/// <summary>
	/// Composite event fired when singleton instance was changed.
	/// </summary>
	/// <typeparam name="T">Singleton instance type</typeparam>
	public class SingletonChanged<T> : CompositePresentationEvent<T> {}

	/// <summary>
	/// Composite event fired when model object was created.
	/// </summary>
	/// <typeparam name="T">Model object type</typeparam>
	public class ObjectCreated<T> : CompositePresentationEvent<ObjectCreatedEventArgs<T>> {}

	/// <summary>
	/// Composite event fired when model object was cloned.
	/// </summary>
	/// <typeparam name="T">Model object type</typeparam>
	public class ObjectCloned<T> : CompositePresentationEvent<ClonedEventArgs<T>> {}

	/// <summary>
	/// Composite event fired when model object was saved.
	/// </summary>
	/// <typeparam name="T">Model object type</typeparam>
	public class ObjectSaved<T> : CompositePresentationEvent<T> {}

	/// <summary>
	/// Composite event fired when application is about to close
	/// </summary>
	public class ApplicationClosing : CompositePresentationEvent<object> {}
}
