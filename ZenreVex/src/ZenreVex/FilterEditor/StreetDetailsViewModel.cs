/*
 * Edits a street's initial player-count and initial pot ranges and tracks whether both still equal
 * the values of a newly constructed StreetDetails. IsDefault is recomputed whenever this object or
 * either range view model raises a property change. IsDefaultChanged fires only when that result
 * actually flips. GetModel copies both ranges back into the passed model.
 */
using System;
using dalbeRel;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.FilterEditor;
using ZenreVex.Model;
using Common;

namespace ZenreVex.FilterEditor
{
    public class StreetDetailsViewModel : ViewModelBase<StreetDetails>
    {
        private Streets street;
        private RangeViewModel initialPlayersCountRange;
        private RangeViewModel initialPotRange;
        private bool isDefault = false;

        public event Action IsDefaultChanged = () => { };

        public StreetDetailsViewModel(StreetDetails model, Streets street, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
            Street = street;
            UpdateIsDefault();
            // This handler also runs when IsDefault itself changes. The equality check in
            // UpdateIsDefault stops that from recursing.
            PropertyChanged += (s, a) => UpdateIsDefault();
        }

        public override void SetModel(StreetDetails model)
        {
            // The player count is bounded to 2 through 10 with no open right end. The pot range
            // may run from zero to infinity.
            InitialPlayersCountRange = new RangeViewModel(model.InitialPlayersCountRange, new Range(2d, 10d));
            InitialPlayersCountRange.IsRightInfinityPossible = false;
            InitialPotRange = new RangeViewModel(model.InitialPotRange, Range.ZeroToInf);

            // The handlers are attached to the new range objects, so edits inside a range update
            // IsDefault, not only replacement of the whole range.
            InitialPlayersCountRange.PropertyChanged += (s, a) => UpdateIsDefault(); 
            InitialPotRange.PropertyChanged += (s, a) => UpdateIsDefault();
        }

        public override StreetDetails GetModel(StreetDetails model)
        {
            model.InitialPlayersCountRange = InitialPlayersCountRange.GetModel();
            model.InitialPotRange = InitialPotRange.GetModel();

            return model;
        }

        public Streets Street
        {
            get => street;
            set => street = value;
        }

        public RangeViewModel InitialPlayersCountRange
        {
            get => initialPlayersCountRange;
            set
            {
                initialPlayersCountRange = value;
                RaisePropertyChanged("InitialPlayersCountRange");
            }
        }

        public RangeViewModel InitialPotRange
        {
            get => initialPotRange;
            set
            {
                initialPotRange = value;
                RaisePropertyChanged("InitialPotRange");
            }
        }
        
        public bool IsDefault 
        { 
            get => isDefault; 
            set 
            {
                var oldDefault = isDefault;
                isDefault = value;
                if (oldDefault != value)
                {
                    // Raised before PropertyChanged, and only when the stored value actually
                    // differs.
                    IsDefaultChanged();
                }

                RaisePropertyChanged("IsDefault");
            } 
        }

        public void UpdateIsDefault()
        {
            // A fresh StreetDetails supplies the default ranges. Both current ranges must equal
            // them for the details to count as default.
            var isDefault = InitialPotRange.GetModel().Equals(new StreetDetails().InitialPotRange) &&
                InitialPlayersCountRange.GetModel().Equals(new StreetDetails().InitialPlayersCountRange);

            if (isDefault != IsDefault)
            {
                IsDefault = isDefault;
            }
        }
    }
}
