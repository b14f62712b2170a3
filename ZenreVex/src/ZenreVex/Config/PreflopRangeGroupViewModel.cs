/*
 * Edits one named preflop range group, made of a bool array and a name. SetModel and GetModel copy
 * both between the model and the view model. EditRangeCommand opens a dialog, and an OK result
 * from it replaces the array.
 */
namespace ZenreVex.Config
{
	using System.Linq;
	using System.Windows.Input;

	using global::Common;

	using FilterEditor;

	using ZenreVex.Model;

	using PopupHudEditor;

	public class PreflopRangeGroupViewModel : ViewModelBase<PreflopRangeGroup>
	{
		private bool[] _preflopRange;
		private string _name;
		private bool _isNameInEditMode;

		public PreflopRangeGroupViewModel() : base((object)null)
		{ }

		public PreflopRangeGroupViewModel(PreflopRangeGroup model, bool setModel = true, object parent = null) : base(model, setModel, parent)
		{ }

		public override void SetModel(PreflopRangeGroup model)
		{
			// A model without a range gets a new all-false array of 169 entries, so views never
			// bind to null.
			PreflopRange = model.PreflopRange ?? new bool[169];
			Name = model.Name;
		}

		public override PreflopRangeGroup GetModel(PreflopRangeGroup model)
		{
			model.Name = Name;
			// An array with no true entry is stored as null, so an empty range and a missing range
			// are saved the same way.
			model.PreflopRange = PreflopRange.Any(x => x) ? PreflopRange : null;
			return model;
		}

		public bool[] PreflopRange
		{
			get { return _preflopRange; }
			set
			{
				_preflopRange = value;
				RaisePropertyChanged("PreflopRange");
			}
		}

		public string Name
		{
			get { return _name; }
			set
			{
				_name = value;
				RaisePropertyChanged("Name");
			}
		}

		public bool IsNameInEditMode
		{
			get { return _isNameInEditMode; }
			set
			{
				_isNameInEditMode = value;
				RaisePropertyChanged("IsNameInEditMode");
			}
		}

		public ICommand EditRangeCommand
		{
			get { return new RelayCommand(OnEditRange); }
		}

		/// <summary>
		/// The dialog starts from the current array. Only a non-null result replaces it, which also
		/// raises PropertyChanged.
		/// </summary>
		private void OnEditRange()
		{
			var vm = new PreflopRangeDialogViewModel(PreflopRange, null);
			var result = new DialogService().ShowOkCancelDialog<bool[]>(vm, new ZenreVex.FilterEditor.PreflopRangeDialogView { DataContext = vm }, x =>
			{
				x.ToMoveByRightMouse(true).ToMoveWindowByLeftMouse(false);
			});
			if (result != null)
				PreflopRange = result;
		}
	}
}
