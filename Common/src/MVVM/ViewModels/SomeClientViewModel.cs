/*
 * Wraps a SomeClient by building two child view models from its SomeModel and SomeModel1 in
 * SetModel, and forwards ApplyChanges to both. SetModel must run before ApplyChanges, which uses
 * those children.
 */
using Common.Entities;


namespace Common.MVVM.ViewModels {

	public class SomeClientViewModel : IViewModel<SomeClient> {
		public SomeViewModel SomeViewModel;
		public SomeViewModel1 SomeViewModel1;
		object IViewModel.Model { get { return Model; } }

		public SomeClient Model { get; private set; }

		public void ApplyChanges() {
			SomeViewModel.ApplyChanges();
			SomeViewModel1.ApplyChanges();
		}

		public void SetModel(SomeClient model) {
			Model = model;
			SomeViewModel = new SomeViewModel(model.SomeModel);
			SomeViewModel1 = new SomeViewModel1(model.SomeModel1);
		}

	}
}
