/*
 * Wraps a BaseStatsRange in five RangeViewModel children (Vpip, Pfr, VpipPfrDifference, Limp and
 * Hands) and turns any edit inside them into one Changed event that carries this view model.
 * SetModel builds the children and hooks their PropertyChanged events. GetModel writes each
 * child's current range back into the model it is given. IsDefault tells whether every range still
 * equals its widest shared instance, so callers can tell an untouched set of ranges from a
 * narrowed one.
 */
using Common;
using System;
using ZenreVex.RangeResearch;

namespace ZenreVex.Common
{
    public class BaseStatsRangeViewModel : ViewModelBase<BaseStatsRange>, IHasIsDefault
    {
        /// <summary>
        /// Raised with this instance whenever a child range hooked in SetModel reports a property
        /// change, so listeners do not have to subscribe to each child.
        /// </summary>
        public event Action<BaseStatsRangeViewModel> Changed;

        private RangeViewModel vpip;
        private RangeViewModel pfr;
        private RangeViewModel vpipPfrDifference;
        private RangeViewModel limp;
        private RangeViewModel hands;

        public BaseStatsRangeViewModel(BaseStatsRange model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

        public override void SetModel(BaseStatsRange model)
        {
            // The four percentage-style ranges turn off an infinite right bound; Hands leaves that
            // setting alone, and IsDefault compares Hands with ZeroToInfInstance instead of
            // ZeroTo100Instance.
            Vpip = new RangeViewModel(model.VpipRange, null, null) { IsRightInfinityPossible = false };
            Pfr = new RangeViewModel(model.PfrRange, null, null) { IsRightInfinityPossible = false };
            VpipPfrDifference = new RangeViewModel(model.VpipPfrDifference, null, null) { IsRightInfinityPossible = false };
            Limp = new RangeViewModel(model.LimpRange, null, null) { IsRightInfinityPossible = false };
            Hands = new RangeViewModel(model.HandsRange, null, null);

            // Handlers are attached only to the children built just above; a child assigned later
            // through a property setter is not hooked, and its edits do not raise Changed.
            Vpip.PropertyChanged += VpipPfr_PropertyChanged;
            Pfr.PropertyChanged += Pfr_PropertyChanged;
            VpipPfrDifference.PropertyChanged += VpipPfrDifference_PropertyChanged;
            Limp.PropertyChanged += Limp_PropertyChanged;
            Hands.PropertyChanged += Hands_PropertyChanged;
        }

        /// <summary>
        /// Overwrites the five range members of the given model in place and returns that same
        /// instance.
        /// </summary>
        public override BaseStatsRange GetModel(BaseStatsRange model)
        {
            model.VpipRange = Vpip.GetModel();
            model.PfrRange = Pfr.GetModel();
            model.VpipPfrDifference = VpipPfrDifference.GetModel();
            model.LimpRange = Limp.GetModel();
            model.HandsRange = Hands.GetModel();

            return model;
        }

        public bool IsDefault()
        {
            // True only when all four percentage ranges equal Range.ZeroTo100Instance and Hands
            // equals Range.ZeroToInfInstance; narrowing any single range makes it false.
            return Vpip.Equals(Range.ZeroTo100Instance) && Pfr.Equals(Range.ZeroTo100Instance) && 
                   VpipPfrDifference.Equals(Range.ZeroTo100Instance) && Limp.Equals(Range.ZeroTo100Instance) && Hands.Equals(Range.ZeroToInfInstance);
        }

        public RangeViewModel Vpip
        {
            get { return vpip; }
            set
            {
                vpip = value;
                RaisePropertyChanged(nameof(Vpip));
            }
        }
        public RangeViewModel Pfr
        {
            get { return pfr; }
            set
            {
                pfr = value;
                RaisePropertyChanged(nameof(Pfr));
            }
        }
        public RangeViewModel VpipPfrDifference
        {
            get { return vpipPfrDifference; }
            set
            {
                vpipPfrDifference = value;
                RaisePropertyChanged(nameof(VpipPfrDifference));
            }
        }
        public RangeViewModel Limp
        {
            get { return limp; }
            set
            {
                limp = value;
                RaisePropertyChanged(nameof(Limp));
            }
        }

        public RangeViewModel Hands
        {
            get { return hands; }
            set
            {
                hands = value;
                RaisePropertyChanged(nameof(Hands));
            }
        }

        /// <summary>
        /// None of the handlers looks at the sender or the property name, so any property change on
        /// a child raises Changed, not only a change of its bounds.
        /// </summary>
        private void VpipPfr_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Changed?.Invoke(this);
        }

        private void Pfr_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Changed?.Invoke(this);
        }

        private void VpipPfrDifference_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Changed?.Invoke(this);
        }

        private void Limp_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Changed?.Invoke(this);
        }

        private void Hands_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Changed?.Invoke(this);
        }
    }

}
