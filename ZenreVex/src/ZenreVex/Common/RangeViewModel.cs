/*
 * View model over a Range's Left and Right bounds. The setters record the previous value with the
 * optional UndoRedoManager, raise Changed only when the value really differs, and always raise
 * PropertyChanged. Two commands set a bound to infinity. The constructor that takes a default
 * value also keeps IsDefault in step with the bounds and reports every property change to the
 * optional observer.
 */
using System;
using System.Windows.Input;
using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
namespace ZenreVex.Common
{
    public class RangeViewModel : ViewModelBase<Range>
    {
        private readonly IRangeChangedObserver observer;
        private readonly UndoRedoManager undoRedoManager;
        public event Action<RangeViewModel> Changed;
        public RangeViewModel(Range model, IRangeChangedObserver observer = null, UndoRedoManager undoRedoManager = null) : base(model)
        {
            this.observer = observer;
            this.undoRedoManager = undoRedoManager;
            // Each command is disabled once its bound already holds that infinity, e.g.
            // SetRightInfinityCommand when Right is positive infinity.
            SetRightInfinityCommand = new RelayCommand(SetRightInfinity, () => !double.IsPositiveInfinity(Right));
            SetLeftInfinityCommand = new RelayCommand(SetLeftInfinity, () => !double.IsNegativeInfinity(Left));
        }

        public RangeViewModel(
            Range model,
            Range defaultValue,
            IRangeChangedObserver observer = null,
            UndoRedoManager undoRedoManager = null) : this(model, observer, undoRedoManager)
        {
            DefaultValue = defaultValue;
            SetIsDefault();
            // Setting IsDefault inside SetIsDefault raises PropertyChanged again and re-enters
            // this handler. The second SetIsDefault finds IsDefault already matching and stops,
            // but the observer is then notified twice.
            PropertyChanged += (o, args) =>
            {
                SetIsDefault();
                this.observer?.OnRangeChanged(GetModel());
            };
        }
        /// <summary>
        /// Writes the fields directly, so loading a model pushes no undo entry and raises neither
        /// Changed nor PropertyChanged.
        /// </summary>
        public override void SetModel(Range model)
        {
            left = model.Left;
            right = model.Right;
        }
        /// <summary>
        /// Fills the given model with the current bounds and returns that same instance.
        /// </summary>
        public override Range GetModel(Range model)
        {
            model.Left = Left;
            model.Right = Right;
            return model;
        }
        private Range defaultValue;
        public Range DefaultValue
        {
            get => defaultValue;
            set => defaultValue = value;
        }
        private double left;
        public double Left
        {
            get => left;
            set
            {
                var oldValue = left;
                // An undo entry is pushed on every set, even an unchanged one. E.g. setting Left
                // from 2 to 5 records a restore to 2 and raises Changed; setting 5 again records a
                // restore to 5 and raises only PropertyChanged.
                undoRedoManager?.Push(s => s.Left = oldValue, this);
                bool valueChanged = !left.IsAlmostEqual(value);
                left = value;
                if (valueChanged)
                    Changed?.Invoke(this);
                RaisePropertyChanged(nameof(Left));
            }
        }

        private double right;
        public double Right
        {
            get => right;
            set
            {
                var oldValue = right;
                undoRedoManager?.Push(s => s.Right = oldValue, this);
                bool valueChanged = !right.IsAlmostEqual(value);
                right = value;
                // Right raises PropertyChanged before Changed, the reverse of Left's order.
                RaisePropertyChanged(nameof(Right));
                if (valueChanged)
                    Changed?.Invoke(this);
            }
        }
        private ICommand setRightInfinityCommand;
        private ICommand setLeftInfinityCommand;
        public ICommand SetRightInfinityCommand
        {
            get => setRightInfinityCommand;
            set => setRightInfinityCommand = value;
        }

        public ICommand SetLeftInfinityCommand
        {
            get => setLeftInfinityCommand;
            set => setLeftInfinityCommand = value;
        }

        private bool isRightInfinityPossible = true;
        public bool IsRightInfinityPossible
        {
            get => isRightInfinityPossible;
            set
            {
                isRightInfinityPossible = value;
                RaisePropertyChanged(nameof(IsRightInfinityPossible));
            }
        }

        private bool isLeftInfinityPossible;

        public bool IsLeftInfinityPossible
        {
            get => isLeftInfinityPossible;
            set
            {
                isLeftInfinityPossible = value;
                RaisePropertyChanged(nameof(IsLeftInfinityPossible));
            }
        }

        private bool isDefault;
        public bool IsDefault
        {
            get => isDefault;
            set
            {
                isDefault = value;
                RaisePropertyChanged(nameof(IsDefault));
            }
        }

        /// <summary>
        /// Tolerant comparison through IsAlmostEqual on both bounds, not exact equality.
        /// </summary>
        public bool Equals(Range range)
        {
            return Left.IsAlmostEqual(range.Left) && Right.IsAlmostEqual(range.Right);
        }
        /// <summary>
        /// Returns this so the call can be chained onto construction.
        /// </summary>
        public RangeViewModel DisableRightInfinity()
        {
            IsRightInfinityPossible = false;
            return this;
        }
        /// <summary>
        /// Flips IsDefault only when it disagrees, so no PropertyChanged is raised when nothing
        /// changed.
        /// </summary>
        void SetIsDefault()
        {
            if (IsDefault != Equals(DefaultValue))
                IsDefault = !IsDefault;
        }
        void SetRightInfinity()
        {
            Right = double.PositiveInfinity;
        }
        void SetLeftInfinity()
        {
            Left = double.NegativeInfinity;
        }
    }
}
