/*
 * Backs a preflop filter tab. SetModel builds hand-detail and preflop-range child view models from
 * a Filter, and GetModel writes their results back, recomputing IsFullPreflopRange from the saved
 * range. IsDefault is kept as the conjunction of the hand details' default flag and a full preflop
 * range, and is rechecked whenever either child reports a change.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using System;
using System.Linq;

namespace ZenreVex.FilterEditor
{
    public class PreflopTabViewModel : ViewModelBase<Filter>, ISelectable
    {
        UndoRedoManager undoRedoManager;
        public UndoRedoManager UndoRedoManager { get => undoRedoManager; set => undoRedoManager = value; }

        private bool isSelected;
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                var isNewValue = isSelected != value;
                isSelected = value;
                // Selected fires only on a false-to-true change, before the property notification.
                if (isNewValue && value) Selected(this);
                RaisePropertyChanged(nameof(IsSelected));
            }
        }

        private HandDetailsViewModel handDetails;
        public HandDetailsViewModel HandDetails { get => handDetails; set { handDetails = value; RaisePropertyChanged(nameof(HandDetails)); } }

        private PreflopRangeDialogViewModel preflopRange;
        public PreflopRangeDialogViewModel PreflopRange { get => preflopRange; set { preflopRange = value; RaisePropertyChanged(nameof(PreflopRange)); } }

        bool isDefault;
        public bool IsDefault { get => isDefault; set { isDefault = value; RaisePropertyChanged(nameof(IsDefault)); } }

        public event Action<PreflopTabViewModel> Selected = (h) => { };

        public PreflopTabViewModel(Filter model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

        public override void SetModel(Filter model)
        {
            HandDetails = new HandDetailsViewModel(model.HandOptions, true, null);
            HandDetails.IsDefaultChanged += CheckIfDefault;
            PreflopRange = new PreflopRangeDialogViewModel(model.HandStregth.PreflopRange);
            PreflopRange.IsFullChanged += CheckIfDefault;
            // Checked once here because the children's events report only later changes.
            CheckIfDefault();
        }

        public override Filter GetModel(Filter model)
        {
            model.HandOptions = HandDetails.GetModel();
            model.HandStregth.PreflopRange = PreflopRange.GetModel();
            // Derived from the saved array, e.g. 168 true entries and one false give false.
            model.HandStregth.IsFullPreflopRange = model.HandStregth.PreflopRange.All(h => h);
            return model;
        }

        void CheckIfDefault()
        {
            IsDefault = HandDetails.IsDefault && PreflopRange.IsFullPreflopRange;
        }
    }
}
