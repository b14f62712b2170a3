/*
 * List of preflop range groups, each wrapped in a PreflopRangeGroupViewModel. Adding a group opens
 * its range dialog first, then starts editing its name.
 */
namespace ZenreVex.Config
{
	using ZenreVex.Common;

	using ZenreVex.Model;

	public class PreflopRangeGroupsListViewModel : ListViewModel<PreflopRangeGroup, PreflopRangeGroupViewModel>
	{
		public PreflopRangeGroupsListViewModel(System.Collections.Generic.List<PreflopRangeGroup> model)
			: base(model, null, r => new PreflopRangeGroupViewModel(r))
		{
		}

		public override void OnAddNewItemExecute()
		{
			var model = new PreflopRangeGroup();
			var vm = new PreflopRangeGroupViewModel(model);
			vm.EditRangeCommand.Execute(null);
			vm.IsNameInEditMode = true;

			// The item is added even if the range dialog was cancelled.
			AddItem(vm);
		}
	}
}
