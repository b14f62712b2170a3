/*
 * Edits one bet-sizing option. SetModel copies a BetSizingOption's fields into notifying
 * properties and wraps its two ranges in new RangeViewModel instances. GetModel writes those
 * values back into a supplied model. The four measurement flags ToPot, InM, InBB and ToPrevAction
 * act like a radio group: turning any one on turns the other three off. That exclusion is
 * suspended while SetModel runs, so a model loads exactly as stored. The model constructor also
 * fills the action-type and hand-stage choice lists from their enum values.
 */
using System.Collections.Generic;
using System.Linq;
using dalbeRel;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.FilterEditor;
using ZenreVex.Model;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.FilterEditor
{
    public class BetSizingOptionViewModel : ViewModelBase<BetSizingOption>
    {
        /// <summary>
        /// This is true only while SetModel runs. The four flag setters check it, so loading does
        /// not clear flags the model already has set.
        /// </summary>
        private bool isInitializing = false;

        private List<ActionTypes> availableActionTypes;
        private List<HandStage> availableHandStages;

        private string description;
        private ActionTypes actionType;
        private HandStage handStage;
        private RangeViewModel amountToXRange;
        private RangeViewModel effStacksizeToXRange;
        private bool isAllin;
        private bool isNotAllin;

        private bool toPot;
        private bool inM;
        private bool inBB;
        private bool toPrevAction;

        /// <summary>
        /// Leaves AvailableActionTypes and AvailableHandStages null; only the model constructor
        /// fills them.
        /// </summary>
        public BetSizingOptionViewModel() : base()
        {

        }

        public BetSizingOptionViewModel(BetSizingOption model) : base(model)
        {
            // Offers every value EnumHelper returns for ActionTypes and HandStage as a choice.
            AvailableActionTypes = EnumHelper.GetValues<ActionTypes>().ToList();
            AvailableHandStages = EnumHelper.GetValues<HandStage>().ToList();
        }

        public override void SetModel(BetSizingOption model)
        {
            isInitializing = true;

            Description = model.Description;
            ActionType = model.ActionType;
            HandStage = model.HandStage;
            // Each load replaces both range wrappers with new instances and raises their property
            // notifications.
            AmountToXRange = new RangeViewModel(model.AmountRange);
            EffStacksizeToXRange = new RangeViewModel(model.StacksizeToXRange);
            IsAllin = model.IsAllin;
            IsNotAllin = model.NotAllin;
            InBB = model.InBB;
            InM = model.InM;
            ToPot = model.ToPot;
            ToPrevAction = model.ToPrevAction;

            isInitializing = false;
        }

        /// <summary>
        /// Overwrites every field of the passed model, with ranges rebuilt from the range view
        /// models, and returns that same instance.
        /// </summary>
        public override BetSizingOption GetModel(BetSizingOption model)
        {
            model.Description = Description;
            model.ActionType = ActionType;
            model.HandStage = HandStage;
            model.AmountRange = AmountToXRange.GetModel();
            model.StacksizeToXRange = EffStacksizeToXRange.GetModel();
            model.IsAllin = IsAllin;
            model.NotAllin = IsNotAllin;
            model.InBB = InBB;
            model.InM = InM;
            model.ToPot = ToPot;
            model.ToPrevAction = ToPrevAction;
            return model;
        }

        public List<ActionTypes> AvailableActionTypes
        {
            get => availableActionTypes;
            set => availableActionTypes = value;
        }

        public List<HandStage> AvailableHandStages
        {
            get => availableHandStages;
            set => availableHandStages = value;
        }

        public string Description
        {
            get => description; 
            set 
            {
                description = value;
                RaisePropertyChanged("Description");
            }
        }

        public ActionTypes ActionType
        {
            get => actionType;
            set
            {
                actionType = value;
                RaisePropertyChanged("ActionType");
            }
        }

        public HandStage HandStage
        {
            get => handStage;
            set
            {
                handStage = value;
                RaisePropertyChanged("HandStage");
            }
        }

        public RangeViewModel AmountToXRange
        {
            get => amountToXRange;
            set
            {
                amountToXRange = value;
                RaisePropertyChanged("AmountToXRange");
            }
        }

        public RangeViewModel EffStacksizeToXRange
        {
            get => effStacksizeToXRange;
            set
            {
                effStacksizeToXRange = value;
                RaisePropertyChanged("EffStacksizeToXRange");
            }
        }

        /// <summary>
        /// IsAllin and IsNotAllin are independent. Neither setter clears the other, so both can be
        /// on at once.
        /// </summary>
        public bool IsAllin 
        {
            get => isAllin;
            set
            {
                isAllin = value;
                RaisePropertyChanged("IsAllin");
            }
        }

        public bool IsNotAllin
        {
            get => isNotAllin;
            set
            {
                isNotAllin = value;
                RaisePropertyChanged("IsNotAllin");
            }
        }

        /// <summary>
        /// Turning ToPot on clears InBB, InM and ToPrevAction; turning it off clears nothing. Those
        /// setters receive false, so the clearing does not cascade further. Example: with InM on,
        /// setting ToPot to true leaves only ToPot on.
        /// </summary>
        public bool ToPot
        {
            get => toPot;
            set
            {
                toPot = value;
                RaisePropertyChanged("ToPot");
                // This flag's notification is raised before the other flags are cleared, so
                // listeners can briefly see two flags on.
                if (!isInitializing && value)
                {
                    InBB = false;
                    InM = false;
                    ToPrevAction = false;
                }
            }
        }

        /// <summary>
        /// Same exclusion as ToPot: turning InM on clears InBB, ToPot and ToPrevAction.
        /// </summary>
        public bool InM
        {
            get => inM;
            set
            {
                inM = value;
                RaisePropertyChanged("InM");
                if (!isInitializing && value)
                {
                    InBB = false;
                    ToPot = false;
                    ToPrevAction = false;
                }
            }
        }

        /// <summary>
        /// Turning InBB on clears InM, ToPot and ToPrevAction.
        /// </summary>
        public bool InBB
        {
            get => inBB;
            set
            {
                inBB = value;
                RaisePropertyChanged("InBB");
                if (!isInitializing && value)
                {
                    InM = false;
                    ToPot = false;
                    ToPrevAction = false;
                }
            }
        }

        /// <summary>
        /// Turning ToPrevAction on clears InBB, ToPot and InM.
        /// </summary>
        public bool ToPrevAction
        {
            get => toPrevAction;
            set
            {
                toPrevAction = value;
                RaisePropertyChanged("ToPrevAction");
                if (!isInitializing && value)
                {
                    InBB = false;
                    ToPot = false;
                    InM = false;
                }
            }
        }
    }
}
