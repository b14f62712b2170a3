/*
 * Holds editable copies of a FishRegOption's settings: four ranges (VPIP, PFR, VPIP-minus-PFR
 * difference, limp) and two minimum hand counts. SetModel wraps each model range in a
 * RangeViewModel and copies the counts. GetModel writes them back into the model instance it is
 * given. Every property setter raises PropertyChanged under the property's own name, so views
 * bound to these properties refresh when a value is replaced.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.Config
{
    public class FishRegOptionViewModel : ViewModelBase<FishRegOption>
    {
        private RangeViewModel _vpipRange;
        private RangeViewModel _pfrRange;
        private RangeViewModel _vpipPfrDifference;
        private RangeViewModel _limpRange;
        private int _minHadsCount;
        private int _minHadsCountToBeReg;

        public FishRegOptionViewModel(FishRegOption model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

        public override void SetModel(FishRegOption model)
        {
            // Each of the four ranges is created with IsRightInfinityPossible set to false. The
            // same flag is applied to all four, so a new range added here needs the same
            // initializer to behave alike.
            VpipRange =
                new RangeViewModel(model.VpipRange)
                    {
                        IsRightInfinityPossible = false
                    };
            PfrRange =
                new RangeViewModel(model.PfrRange)
                    {
                        IsRightInfinityPossible = false
                    };
            LimpRange =
                new RangeViewModel(model.LimpRange)
                    {
                        IsRightInfinityPossible = false
                    };
            VpipPfrDifference =
                new RangeViewModel(model.VpipPfrDifference)
                    {
                        IsRightInfinityPossible = false
                    };

            // The counts are copied as plain ints, so edits stay in this view model until GetModel
            // copies them back.
            MinHandsCount = model.MinHandsCount;
            MinHandsCountToBeReg = model.MinHandsCountToBeReg;
        }

        /// <summary>
        /// Mutates and returns the passed-in model rather than creating a new one. All four range
        /// view models are dereferenced, so each must be assigned before this is called, or a
        /// NullReferenceException is thrown.
        /// </summary>
        public override FishRegOption GetModel(FishRegOption model)
        {
            // Each range is taken from its RangeViewModel's GetModel, so the model receives
            // whatever the range editor currently holds.
            model.VpipRange = VpipRange.GetModel();
            model.PfrRange = PfrRange.GetModel();
            model.VpipPfrDifference = VpipPfrDifference.GetModel();
            model.LimpRange = LimpRange.GetModel();
            model.MinHandsCount = MinHandsCount;
            model.MinHandsCountToBeReg = MinHandsCountToBeReg;
            return model;
        }

        /// <summary>
        /// The string passed to RaisePropertyChanged must match the property name exactly, or bound
        /// views will not refresh. Renaming any of these properties means updating its string too.
        /// </summary>
        public RangeViewModel VpipRange
        {
            get
            {
                return _vpipRange;
            }
            set
            {
                _vpipRange = value;
                RaisePropertyChanged("VpipRange");
            }
        }

        public RangeViewModel PfrRange
        {
            get
            {
                return _pfrRange;
            }
            set
            {
                _pfrRange = value;
                RaisePropertyChanged("PfrRange");
            }
        }

        public RangeViewModel VpipPfrDifference
        {
            get
            {
                return _vpipPfrDifference;
            }
            set
            {
                _vpipPfrDifference = value;
                RaisePropertyChanged("VpipPfrDifference");
            }
        }

        public RangeViewModel LimpRange
        {
            get
            {
                return _limpRange;
            }
            set
            {
                _limpRange = value;
                RaisePropertyChanged("LimpRange");
            }
        }

        /// <summary>
        /// Reads and writes the _minHadsCount field.
        /// </summary>
        public int MinHandsCount
        {
            get
            {
                return _minHadsCount;
            }
            set
            {
                _minHadsCount = value;
                RaisePropertyChanged("MinHandsCount");
            }
        }

        /// <summary>
        /// Reads and writes the _minHadsCountToBeReg field, and is written back by GetModel
        /// together with MinHandsCount.
        /// </summary>
        public int MinHandsCountToBeReg
        {
            get
            {
                return _minHadsCountToBeReg;
            }
            set
            {
                _minHadsCountToBeReg = value;
                RaisePropertyChanged("MinHandsCountToBeReg");
            }
        }
    }
}
