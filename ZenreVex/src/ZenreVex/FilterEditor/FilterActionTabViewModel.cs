using System;
using System.Collections.ObjectModel;
using System.Linq;
using dalbeRel;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// Actions tab of a filter: the action rows of each street, preflop to river. Streets left
    /// default are not written back into the filter.
    /// </summary>
    public class FilterActionTabViewModel : ViewModelBase<Filter>, IUndoRedoScope, ISelectable
    {
        public static readonly dalbeRel.Streets[] EditedStreets = { dalbeRel.Streets.Preflop, dalbeRel.Streets.Flop, dalbeRel.Streets.Turn, dalbeRel.Streets.River };

        public event Action<FilterActionTabViewModel> Selected = x => { };

        private bool isSelected;

        public FilterActionTabViewModel(Filter model, UndoRedoManager undoRedoManager, bool setModel = true, object parent = null)
            : base(model, false, parent)
        {
            UndoRedoManager = undoRedoManager;
            // Called here rather than by the base constructor, which runs before UndoRedoManager
            // is assigned.
            if (setModel)
                SetModel(model);
        }

        public UndoRedoManager UndoRedoManager { get; set; }

        public ObservableCollection<StreetFilterOptionsViewModel> Streets { get; } = new ObservableCollection<StreetFilterOptionsViewModel>();

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                var isNewValue = isSelected != value;
                isSelected = value;
                // Selected fires only on a change to true.
                if (isNewValue && value) Selected(this);
                RaisePropertyChanged(nameof(IsSelected));
            }
        }

        public override void SetModel(Filter model)
        {
            base.SetModel(model);
            Streets.Clear();
            foreach (var street in EditedStreets)
            {
                var options = model.Streets.FirstOrDefault(s => s.Street == street) ?? new StreetFilterOptions(street);
                Streets.Add(new StreetFilterOptionsViewModel(options, street, UndoRedoManager) { Parent = this });
            }
        }

        public override Filter GetModel(Filter model)
        {
            model.Streets = Streets.Select(s => s.GetModel(new StreetFilterOptions(s.Street)))
                .Where(s => !s.IsDefault())
                .ToList();
            return model;
        }
    }
}
