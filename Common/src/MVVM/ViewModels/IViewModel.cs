/*
 * Untyped and typed view model contracts; the typed one adds SetModel and ApplyChanges.
 */
namespace Common.MVVM.ViewModels {
	public interface IViewModel {
		object Model { get;}
	}

	public interface IViewModel<T> : IViewModel {
		T Model { get;}

		void ApplyChanges();

		void SetModel(T model);
	}
}
