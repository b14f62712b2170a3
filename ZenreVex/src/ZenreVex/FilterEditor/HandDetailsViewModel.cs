/*
 * Edits the hand-level part of a filter, held as a dictionary from HandOptionParameters to double.
 * SetModel unpacks the dictionary into four range view models, a set of boolean flags and a
 * positions dialog, and GetModel packs them back. Only non-default values are stored: a flag that
 * is on is stored as its key with the value 1, so an untouched editor packs to an empty
 * dictionary. Property changes of this object, its ranges and its positions dialog all funnel into
 * UpdateIsDefault. That method rebuilds the model, sets IsDefault to whether the result is empty,
 * and fires IsDefaultChanged when the value flips.
 */
using System;
using System.Collections.Generic;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// Описывает фильтры по раздаче
    /// </summary>
    public class HandDetailsViewModel : global::Common.ViewModelBase<Dictionary<HandOptionParameters, double>>
    {
        /// <summary>
        /// Set only during SetModel. Each property assignment there raises PropertyChanged and so
        /// calls UpdateIsDefault. On the first SetModel that would run GetModel while AnteRange and
        /// the later ranges are still null, so UpdateIsDefault does nothing while this is true.
        /// </summary>
        private bool isInSetModel = false;
        /// <summary>
        /// Вызывается при смене IsDefault
        /// </summary>
        public event Action IsDefaultChanged = delegate { };

        public HandDetailsViewModel(Dictionary<HandOptionParameters, double> model, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        {
            // Attached after the base constructor has run, so property changes raised inside it
            // don't reach this handler; SetModel ends with its own UpdateIsDefault call instead.
            this.PropertyChanged += HandDetails_PropertyChanged;
        }

        /// <summary>
        /// Устанавливает модель связанную с этим ViewModel
        /// </summary>
        public override void SetModel(Dictionary<HandOptionParameters, double> model)
        {
            isInSetModel = true;
            // Each range takes its bounds from the Left and Right keys, falling back side by side
            // to the default range when a key is missing, and gets Range_PropertyChanged attached.
            BigBlindSizeRange = CreateRange(HandOptionParameters.BBLeft, HandOptionParameters.BBRight, model);
            AnteRange = CreateRange(HandOptionParameters.AnteLeft, HandOptionParameters.AnteRight, model);
            ChipsumRange = CreateRange(HandOptionParameters.ChipsumLeft, HandOptionParameters.ChipsumRight, model);
            // Players in hand is the one range with its own default, 2 to 10, so a missing key
            // yields that bound and GetModel leaves out bounds still equal to 2 or 10.
            PlayersInHandRange = CreateRange(HandOptionParameters.PlayersInHandLeft, HandOptionParameters.PlayersInHandRight, model, new Range(2, 10));
            // Set after CreateRange returns, so it applies only to this range.
            PlayersInHandRange.IsRightInfinityPossible = false;

            // For the flags only the presence of the key matters; the stored value is not read,
            // and GetModel writes 1 for each flag that is on.
            IsZoom = model.ContainsKey(HandOptionParameters.IsZoom);
            IsOmaha = model.ContainsKey(HandOptionParameters.IsOmaha);
            IsOmahaFive = model.ContainsKey(HandOptionParameters.IsOmahaFive);
            IsHoldem = model.ContainsKey(HandOptionParameters.IsTexasHoldem);
            IsShortDeck = model.ContainsKey(HandOptionParameters.IsShortDeck);
            IsHeroOnBB = model.ContainsKey(HandOptionParameters.HeroOnBb);
            IsHeroOnSB = model.ContainsKey(HandOptionParameters.HeroOnSB);
            IsHeroOnBBOrSb = model.ContainsKey(HandOptionParameters.HeroOnSBOrBB);
            IsFishOnSb = model.ContainsKey(HandOptionParameters.FishOnSB);
            IsFishOnBb = model.ContainsKey(HandOptionParameters.FishOnBB);
            IsFishOnBBorSB = model.ContainsKey(HandOptionParameters.FishOnSBorBB);
            IsRegsOnBlinds = model.ContainsKey(HandOptionParameters.RegsOnBlinds);
            SomebodyPostedBlindsOutOfQueue = model.ContainsKey(HandOptionParameters.SomebodyPostedBlindsOutOfQueue);
            HasStraddle = model.ContainsKey(HandOptionParameters.HasStraddle);
            HasNoStraddle = model.ContainsKey(HandOptionParameters.HasNoStraddle);
            HeroOnStraddle = model.ContainsKey(HandOptionParameters.HeroOnStraddle);
            IsFishOnStraddle = model.ContainsKey(HandOptionParameters.IsFishOnStraddle);
            IsRegOnStraddle = model.ContainsKey(HandOptionParameters.IsRegOnStraddle);
            // The positions bit mask is stored as a double and converted through int to Positions.
            // A missing key means all eleven positions are selected, and GetModel omits that full
            // mask, so the default survives a round trip. For example, a stored (int)(CO | BTN)
            // opens the dialog with just those two selected and is written back unchanged.
            PlayersPosition = model.ContainsKey(HandOptionParameters.PlayersPosition) ?
                new PopupHudEditor.PositionsDialogViewModel((Positions)(int)model[HandOptionParameters.PlayersPosition]) :
                new PopupHudEditor.PositionsDialogViewModel(Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP |
                    Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB);

            // Position edits inside the dialog raise the dialog's own PropertyChanged, not this
            // object's, so this subscription is what keeps IsDefault current for them.
            PlayersPosition.PropertyChanged += PositionProp_PropertyChanged;

            isInSetModel = false;
            // One recomputation after the flag is cleared replaces all the calls suppressed above.
            this.UpdateIsDefault();
        }

        /// <summary>
        /// Получает модель полученную отображением
        /// </summary>
        public override Dictionary<HandOptionParameters, double> GetModel(Dictionary<HandOptionParameters, double> model)
        {
            // Clearing first lets every entry below use Add without a duplicate-key exception, and
            // leaves the caller's dictionary holding exactly this view model's state.
            model.Clear();

            // Each bound is written only when it differs from that range's default, so an
            // untouched range adds nothing.
            AddToModel(HandOptionParameters.BBLeft, HandOptionParameters.BBRight, BigBlindSizeRange, model);
            AddToModel(HandOptionParameters.AnteLeft, HandOptionParameters.AnteRight, AnteRange, model);
            AddToModel(HandOptionParameters.ChipsumLeft, HandOptionParameters.ChipsumRight, ChipsumRange, model);
            AddToModel(HandOptionParameters.PlayersInHandLeft, HandOptionParameters.PlayersInHandRight, PlayersInHandRange, model);
            // Flags that are off add no key, matching SetModel, which reads presence alone.
            if (IsZoom)
            {
                model.Add(HandOptionParameters.IsZoom, 1);
            }

            if (IsOmaha)
            {
                model.Add(HandOptionParameters.IsOmaha, 1);
            }

            if (IsOmahaFive)
            {
                model.Add(HandOptionParameters.IsOmahaFive, 1);
            }

            if (IsHoldem)
            {
                model.Add(HandOptionParameters.IsTexasHoldem, 1);
            }

            if (IsShortDeck)
            {
                model.Add(HandOptionParameters.IsShortDeck, 1);
            }

            if (IsHeroOnBB)
            {
                model.Add(HandOptionParameters.HeroOnBb, 1);
            }

            if (IsHeroOnSB)
            {
                model.Add(HandOptionParameters.HeroOnSB, 1);
            }

            if (IsHeroOnBBOrSb)
            {
                model.Add(HandOptionParameters.HeroOnSBOrBB, 1);
            }

            if (IsFishOnBb)
            {
                model.Add(HandOptionParameters.FishOnBB, 1);
            }

            if (IsFishOnSb)
            {
                model.Add(HandOptionParameters.FishOnSB, 1);
            }

            if (IsFishOnBBorSB)
            {
                model.Add(HandOptionParameters.FishOnSBorBB, 1);
            }

            if (IsRegsOnBlinds)
            {
                model.Add(HandOptionParameters.RegsOnBlinds, 1);
            }

            if (SomebodyPostedBlindsOutOfQueue)
            {
                model.Add(HandOptionParameters.SomebodyPostedBlindsOutOfQueue, 1);
            }

            if (HasStraddle)
            {
                model.Add(HandOptionParameters.HasStraddle, 1);
            }

            if (HeroOnStraddle)
            {
                model.Add(HandOptionParameters.HeroOnStraddle, 1);
            }

            if (IsFishOnStraddle)
            {
                model.Add(HandOptionParameters.IsFishOnStraddle, 1);
            }

            if (IsRegOnStraddle)
            {
                model.Add(HandOptionParameters.IsRegOnStraddle, 1);
            }

            if (HasNoStraddle)
            {
                model.Add(HandOptionParameters.HasNoStraddle, 1);
            }

            // A null dialog counts as no positions. Both None and the full eleven-position mask
            // are left out, so only a real narrowing of positions is stored.
            var positions = PlayersPosition?.GetModel() ?? Positions.None;
            if (positions != Positions.None && positions != (Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP |
                Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB))
            {
                model.Add(HandOptionParameters.PlayersPosition, (int)positions);
            }

            return model;
        }

        /// <summary>
        /// Builds a RangeViewModel from the two bound keys, looking up each side independently.
        /// With only BBLeft = 0.5 in the model and the Range.ZeroToInfInstance default, the range
        /// becomes 0.5 to that default's right bound. The default is handed to the view model too,
        /// and AddToModel later compares against it.
        /// </summary>
        private RangeViewModel CreateRange(HandOptionParameters leftParam, HandOptionParameters rightParam,
            Dictionary<HandOptionParameters, double> model, Range defaultRange = null)
        {
            defaultRange = defaultRange ?? Range.ZeroToInfInstance;
            double left = 0;
            if (!model.TryGetValue(leftParam, out left))
            {
                left = defaultRange.Left;
            }

            double right = 0;
            if (!model.TryGetValue(rightParam, out right))
            {
                right = defaultRange.Right;
            }

            var range = new RangeViewModel(new Range(left, right), defaultRange);
            // This handler is what makes edits to a bound update IsDefault.
            range.PropertyChanged += Range_PropertyChanged;
            return range;
        }

        /// <summary>
        /// Inverse of CreateRange: writes each bound only when IsAlmostEqual says it differs from
        /// the range's default, so values within that tolerance count as default. For players 2 to
        /// 6, only PlayersInHandRight = 6 is added.
        /// </summary>
        private void AddToModel(HandOptionParameters leftParam, HandOptionParameters rightParam,
            RangeViewModel modelRange, Dictionary<HandOptionParameters, double> model)
        {
            if (!modelRange.Left.IsAlmostEqual(modelRange.DefaultValue.Left))
            {
                model.Add(leftParam, modelRange.Left);
            }

            if (!modelRange.Right.IsAlmostEqual(modelRange.DefaultValue.Right))
            {
                model.Add(rightParam, modelRange.Right);
            }
        }

        /// <summary>
        /// Size блайнда
        /// </summary>
        public RangeViewModel BigBlindSizeRange
        {
            get { return bigBlindSize; }
            set
            {
                bigBlindSize = value;
                // Like every property setter here, it raises PropertyChanged even when the value
                // is unchanged, which calls UpdateIsDefault through HandDetails_PropertyChanged.
                // Assigning a range here does not attach Range_PropertyChanged; only ranges made
                // by CreateRange have it.
                RaisePropertyChanged("BigBlindSizeRange");
            }
        }
        private RangeViewModel bigBlindSize;

        /// <summary>
        /// Hero на BigBling
        /// </summary>
        public bool IsHeroOnBB
        {
            get { return isHeroOnBB; }
            set
            {
                isHeroOnBB = value;
                RaisePropertyChanged("IsHeroOnBB");
            }
        }
        private bool isHeroOnBB;

        /// <summary>
        /// Hero на SmallBlind
        /// </summary>
        public bool IsHeroOnSB
        {
            get { return isHeroOnSB; }
            set
            {
                isHeroOnSB = value;
                RaisePropertyChanged("IsHeroOnSB");
            }
        }
        private bool isHeroOnSB;

        /// <summary>
        /// Hero на SmallBlind или BigBlind
        /// </summary>
        public bool IsHeroOnBBOrSb
        {
            get { return isHeroOnBBOrSb; }
            set
            {
                isHeroOnBBOrSb = value;
                RaisePropertyChanged("IsHeroOnBBOrSb");
            }
        }
        private bool isHeroOnBBOrSb;

        /// <summary>
        /// Объем фишек в банке
        /// </summary>
        public RangeViewModel ChipsumRange
        {
            get { return chipsumRange; }
            set
            {
                chipsumRange = value;
                RaisePropertyChanged("ChipsumRange");
            }
        }
        private RangeViewModel chipsumRange;

        /// <summary>
        /// Размер анте
        /// </summary>
        public RangeViewModel AnteRange
        {
            get { return anteRange; }
            set
            {
                anteRange = value;
                RaisePropertyChanged("AnteRange");
            }
        }
        private RangeViewModel anteRange;

        /// <summary>
        /// Игроков в раздаче
        /// </summary>
        public RangeViewModel PlayersInHandRange
        {
            get { return playersInHandRange; }
            set
            {
                playersInHandRange = value;
                RaisePropertyChanged("PlayersInHandRange");
            }
        }
        private RangeViewModel playersInHandRange;

        /// <summary>
        /// Игра /zoom
        /// </summary>
        public bool IsZoom
        {
            get { return isZoom; }
            set
            {
                isZoom = value;
                RaisePropertyChanged("IsZoom");
            }
        }
        private bool isZoom;

        /// <summary>
        /// Игра Omaha
        /// </summary>
        public bool IsOmaha
        {
            get { return isOmaha; }
            set
            {
                isOmaha = value;
                RaisePropertyChanged("IsOmaha");
            }
        }
        private bool isOmaha;

        /// <summary>
        /// Игра Omaha Five
        /// </summary>
        public bool IsOmahaFive
        {
            get { return isOmahaFive; }
            set
            {
                isOmahaFive = value;
                RaisePropertyChanged("IsOmahaFive");
            }
        }
        private bool isOmahaFive;

        /// <summary>
        /// Игра Hold'em
        /// </summary>
        public bool IsHoldem
        {
            get { return isHoldem; }
            set
            {
                isHoldem = value;
                RaisePropertyChanged("IsHoldem");
            }
        }
        private bool isHoldem;

        /// <summary>
        /// Игра Short Deck
        /// </summary>
        public bool IsShortDeck
        {
            get { return isShortDeck; }
            set
            {
                isShortDeck = value;
                RaisePropertyChanged("IsShortDeck");
            }
        }
        private bool isShortDeck;

        /// <summary>
        /// Рыба на SmallBlind
        /// </summary>
        public bool IsFishOnSb
        {
            get { return isFishOnSb; }
            set
            {
                isFishOnSb = value;
                RaisePropertyChanged("IsFishOnSb");
            }
        }
        private bool isFishOnSb;

        /// <summary>
        /// Рыба на BigBlind
        /// </summary>
        public bool IsFishOnBb
        {
            get { return isFishOnBb; }
            set
            {
                isFishOnBb = value;
                RaisePropertyChanged("IsFishOnBb");
            }
        }
        private bool isFishOnBb;

        /// <summary>
        /// Рыба на SmallBlind или BigBlind
        /// </summary>
        public bool IsFishOnBBorSB
        {
            get { return isFishOnBBorSB; }
            set
            {
                isFishOnBBorSB = value;
                RaisePropertyChanged("IsFishOnBBorSB");
            }
        }
        private bool isFishOnBBorSB;

        /// <summary>
        /// Регуляры на SmallBlind или BigBlind
        /// </summary>
        public bool IsRegsOnBlinds
        {
            get { return isRegsOnBlinds; }
            set
            {
                isRegsOnBlinds = value;
                RaisePropertyChanged("IsRegsOnBlinds");
            }
        }
        private bool isRegsOnBlinds;

        /// <summary>
        /// Кто-то поставил блайнды вне очереди
        /// </summary>
        public bool SomebodyPostedBlindsOutOfQueue
        {
            get { return somebodyPostedBlindsOutOfQueue; }
            set
            {
                somebodyPostedBlindsOutOfQueue = value;
                RaisePropertyChanged("SomebodyPostedBlindsOutOfQueue");
            }
        }
        private bool somebodyPostedBlindsOutOfQueue;

        /// <summary>
        /// Позиция игрока
        /// </summary>
        public PopupHudEditor.PositionsDialogViewModel PlayersPosition
        {
            get { return positionsDialog; }
            set
            {
                // Assigning a dialog here does not attach PositionProp_PropertyChanged; SetModel
                // does that for the dialogs it creates.
                positionsDialog = value;
                RaisePropertyChanged("PlayersPosition");
            }
        }
        private PopupHudEditor.PositionsDialogViewModel positionsDialog;

        /// <summary>
        /// Есть стрэдл
        /// </summary>
        public bool HasStraddle
        {
            get { return hasStraddle; }
            set
            {
                hasStraddle = value;
                RaisePropertyChanged("HasStraddle");
            }
        }
        private bool hasStraddle;

        /// <summary>
        /// Нет стрэдла
        /// </summary>
        public bool HasNoStraddle
        {
            get { return hasNoStraddle; }
            set
            {
                hasNoStraddle = value;
                RaisePropertyChanged("HasNoStraddle");
            }
        }
        private bool hasNoStraddle;

        /// <summary>
        /// Hero на Straddle
        /// </summary>
        public bool HeroOnStraddle
        {
            get { return isHeroOnStraddle; }
            set
            {
                isHeroOnStraddle = value;
                RaisePropertyChanged("HeroOnStraddle");
            }
        }
        private bool isHeroOnStraddle;

        /// <summary>
        /// Рыба на Straddle
        /// </summary>
        public bool IsFishOnStraddle
        {
            get { return isFishOnStraddle; }
            set
            {
                isFishOnStraddle = value;
                RaisePropertyChanged("IsFishOnStraddle");
            }
        }
        private bool isFishOnStraddle;

        /// <summary>
        /// Регуляр на Straddle
        /// </summary>
        public bool IsRegOnStraddle
        {
            get { return isRegOnStraddle; }
            set
            {
                isRegOnStraddle = value;
                RaisePropertyChanged("IsRegOnStraddle");
            }
        }
        private bool isRegOnStraddle;

        /// <summary>
        /// Показывает является ли вью моделью фильтр по умолчанию
        /// </summary>
        public bool IsDefault
        {
            get { return isDefault; }
            set
            {
                // IsDefaultChanged fires only on a real change, while PropertyChanged is raised on
                // every assignment.
                var isChanged = this.isDefault != value;
                this.isDefault = value;
                if (isChanged)
                {
                    // The event starts with an empty delegate, so invoking it needs no null check.
                    IsDefaultChanged();
                }

                // Raising this re-enters UpdateIsDefault through HandDetails_PropertyChanged. The
                // recomputed value now matches, so no further assignment follows and the recursion
                // stops.
                RaisePropertyChanged("IsDefault");
            }
        }
        private bool isDefault;

        /// <summary>
        /// Обновляет свойство IsDefault
        /// </summary>
        public void UpdateIsDefault()
        {
            // Skipped while SetModel is rebuilding; SetModel calls this once itself when done.
            if (!isInSetModel)
            {
                // Uses the base class's parameterless GetModel. The filter counts as default when
                // nothing non-default was written into the model.
                var isDefault = this.GetModel().Count == 0;
                // Comparing first avoids assigning, and so avoids raising PropertyChanged again,
                // when nothing changed.
                if (this.IsDefault != isDefault)
                {
                    this.IsDefault = isDefault;
                }
            }
        }

        /// <summary>
        /// Runs for every property of this object, including IsDefault itself.
        /// </summary>
        private void HandDetails_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.UpdateIsDefault();
        }

        private void PositionProp_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.UpdateIsDefault();
        }

        private void Range_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Fires for a change of either bound on any of the four ranges built by CreateRange.
            this.UpdateIsDefault();
        }
    }
}
