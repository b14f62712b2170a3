/*
 * Edits one cell of a hand-strength card by turning six flag masks from the model (hand values and
 * board types for flop, turn and river) into dictionaries of selectable flag view models, and
 * folding the selected ones back into masks in GetModel. Each flag's IsSelectedChanged handler
 * calls buildKeywords, which rebuilds a WPF Paragraph summary, stores its XAML in FormattedText
 * and updates IsEmpty. Scope counts and the leading NOT change through Set methods that push the
 * previous value onto the undo/redo manager first. Changes to IsSelected and IsEmpty are published
 * through the event aggregator so other parts can react.
 */
using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using h2ncoreNet;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using Windows = System.Windows;

namespace ZenreVex.FilterEditor
{
    public class HandStrengthCardCellViewModel : ViewModelBase<HandStrengthCardCell>, Common.ISelectable
    {
        public static string ScopesForegroundBrush = "#1AA3C3";
        private HandStrengthCardViewModel _parentCard;
        public HandStrengthCardViewModel ParentCard
        {
            get => _parentCard;
            set => _parentCard = value;
        }

        private readonly UndoRedoManager _undoRedoManager;
        private bool _noUpdate = false;
        private System.Windows.Documents.Paragraph _paragraph;
        private string _formattedText;
        private bool _isSelected;
        private bool _isEmpty;
        private ICommand removeNotCommand;

        /// <summary>
        /// The dictionaries and _undoRedoManager are assigned before SetModel runs, because
        /// SetModel fills the dictionaries and each new flag is built with the undo manager; the
        /// base class is given setModel:false and the cell calls SetModel itself.
        /// </summary>
        public HandStrengthCardCellViewModel(HandStrengthCardCell model, UndoRedoManager undoRedoManager, HandStrengthCardViewModel parentCard, bool setModel = true) : base(model, setModel:false, parent: parentCard)
        {
            FlopHandValues = new Dictionary<RelevantHandValue, HandStrengthFlagViewModel>();
            TurnHandValues = new Dictionary<RelevantHandValue, HandStrengthFlagViewModel>();
            RiverHandValues = new Dictionary<RelevantHandValue, HandStrengthFlagViewModel>();
            FlopBoardFlags = new Dictionary<RelevantFlopType, HandStrengthFlagViewModel>();
            TurnBoardFlags = new Dictionary<RelevantTurnType, HandStrengthFlagViewModel>();
            RiverBoardFlags = new Dictionary<RelevantRiverType, HandStrengthFlagViewModel>();
            _parentCard = parentCard;
            _undoRedoManager = undoRedoManager;
            SetModel(model);
            SetupCommands();
        }
        /// <summary>
        /// Uses Dictionary.Add, so it runs once per instance; a second call would throw on keys
        /// already present. A flag starts selected when its enum value shares a bit with the mask,
        /// e.g. value 4 with mask 6 gives 4 &amp; 6 = 4, so it is selected. A null model leaves
        /// every flag unselected. _noUpdate stops buildKeywords while the dictionaries are half
        /// filled, so the summary is built once at the end.
        /// </summary>
        public override void SetModel(HandStrengthCardCell model)
        {
            _noUpdate = true;
            foreach (var value in Common.EnumHelper.GetValues<RelevantHandValue>()) {
                var text = GetResourceText(value);
                FlopHandValues.Add(value, getHandStrengthFlag((model != null) && ((value & model.FlopRelevantHandValueMask) != 0), text));
                TurnHandValues.Add(value, getHandStrengthFlag((model != null) && ((value & model.TurnRelevantHandValueMask) != 0), text));
                RiverHandValues.Add(value, getHandStrengthFlag((model != null) && ((value & model.RiverRelevantHandValueMask) != 0), text));
            }

            foreach (var value in Common.EnumHelper.GetValues<RelevantFlopType>()) {
                FlopBoardFlags.Add(value, getHandStrengthFlag((model != null) && ((value & model.FlopBoardMask) != 0), GetResourceText(value)));
            }

            foreach (var value in Common.EnumHelper.GetValues<RelevantTurnType>()) {
                TurnBoardFlags.Add(value, getHandStrengthFlag((model != null) && ((value & model.TurnBoardMask) != 0), GetResourceText(value)));
            }

            foreach (var value in Common.EnumHelper.GetValues<RelevantRiverType>()) {
                RiverBoardFlags.Add(value, getHandStrengthFlag((model != null) && ((value & model.RiverBoardMask) != 0), GetResourceText(value)));
            }
            _noUpdate = false;
            buildKeywords();
        }

        /// <summary>
        /// Looks up the localized label by the enum value's name.
        /// </summary>
        private string GetResourceText(object h) => ZenreVex.Properties.HandStrengths.ResourceManager.GetString(h.ToString());

        /// <summary>
        /// Each mask is reset to zero and then ORed with the key of every selected flag, e.g.
        /// selected keys 1 and 4 give mask 5. The passed model is overwritten in place and
        /// returned.
        /// </summary>
        public override HandStrengthCardCell GetModel(HandStrengthCardCell model)
        {
            model.FlopRelevantHandValueMask = (RelevantHandValue) 0;
            FlopHandValues.Where(h => h.Value.IsSelected).ForEach(h => model.FlopRelevantHandValueMask |= h.Key);
            model.TurnRelevantHandValueMask = (RelevantHandValue)0;
            TurnHandValues.Where(h => h.Value.IsSelected).ForEach(h => model.TurnRelevantHandValueMask |= h.Key);
            model.RiverRelevantHandValueMask = (RelevantHandValue)0;
            RiverHandValues.Where(h => h.Value.IsSelected).ForEach(h => model.RiverRelevantHandValueMask |= h.Key);

            model.FlopBoardMask = (RelevantFlopType)0;
            FlopBoardFlags.Where(h => h.Value.IsSelected).ForEach(h => model.FlopBoardMask |= h.Key);
            model.TurnBoardMask = (RelevantTurnType)0;
            TurnBoardFlags.Where(h => h.Value.IsSelected).ForEach(h => model.TurnBoardMask |= h.Key);
            model.RiverBoardMask = (RelevantRiverType)0;
            RiverBoardFlags.Where(h => h.Value.IsSelected).ForEach(h => model.RiverBoardMask |= h.Key);
            return model;
        }

        public System.Windows.Documents.Paragraph Paragraph
        {
            get => _paragraph;
            set
            {
                _paragraph = value;
                this.RaisePropertyChanged(nameof(Paragraph));
            }
        }

        public string FormattedText
        {
            get => _formattedText;
            set
            {
                _formattedText = value;
                this.RaisePropertyChanged(nameof(FormattedText));
            }
        }

        /// <summary>
        /// The aggregator event fires only on a real change, but PropertyChanged is raised on every
        /// set.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                bool vIsChanged = _isSelected != value;
                _isSelected = value;

                if (vIsChanged)
                {
                    global::Common.Workflow.EventAggregator.GetEvent<HandStrengthCellIsSelectedChanged>().Publish(this);
                }

                RaisePropertyChanged(nameof(IsSelected));
            }
        }

        public bool IsEmpty
        {
            get => _isEmpty;
            set
            {
                bool vIsChanged = _isEmpty != value;
                _isEmpty = value;

                if (vIsChanged)
                {
                    global::Common.Workflow.EventAggregator.GetEvent<HandStrengthCellIsEmptyChanged>().Publish(this);
                }

                RaisePropertyChanged(nameof(IsEmpty));
            }
        }

        /// <summary>
        /// Setting either scope count rebuilds the summary before notifying.
        /// </summary>
        int _leftScopesCount;
        public int LeftScopesCount
        {
            get => _leftScopesCount;
            set
            {
                _leftScopesCount = value;
                buildKeywords();
                RaisePropertyChanged(nameof(LeftScopesCount));
            }
        }

        private int _rightScopesCount = 0;
        public int RightScopesCount
        {
            get => _rightScopesCount;
            set
            {
                _rightScopesCount = value;
                buildKeywords();
                RaisePropertyChanged(nameof(RightScopesCount));
            }
        }

        /// <summary>
        /// Read by CanRemoveNot, so it controls whether RemoveNotCommand is enabled.
        /// </summary>
        private bool _startsWithNot = false;
        public bool StartsWithNot
        {
            get => _startsWithNot;
            set
            {
                _startsWithNot = value;
                this.RaisePropertyChanged(nameof(StartsWithNot));
            }
        }

        /// <summary>
        /// Keyed by every value EnumHelper returns for the enum, as filled in SetModel.
        /// </summary>
        private Dictionary<RelevantHandValue, HandStrengthFlagViewModel> _flopHandValues;

        public Dictionary<RelevantHandValue, HandStrengthFlagViewModel> FlopHandValues
        {
            get => _flopHandValues;
            set => _flopHandValues = value;
        }

        private Dictionary<RelevantHandValue, HandStrengthFlagViewModel> _turnHandValues;

        public Dictionary<RelevantHandValue, HandStrengthFlagViewModel> TurnHandValues
        {
            get => _turnHandValues;
            set => _turnHandValues = value;
        }

        private Dictionary<RelevantHandValue, HandStrengthFlagViewModel> _riverHandValues;

        public Dictionary<RelevantHandValue, HandStrengthFlagViewModel> RiverHandValues
        {
            get => _riverHandValues;
            set => _riverHandValues = value;
        }

        private Dictionary<RelevantFlopType, HandStrengthFlagViewModel> _flopBoardFlags;

        public Dictionary<RelevantFlopType, HandStrengthFlagViewModel> FlopBoardFlags
        {
            get => _flopBoardFlags;
            set => _flopBoardFlags = value;
        }

        private Dictionary<RelevantTurnType, HandStrengthFlagViewModel> _turnBoardFlags;

        public Dictionary<RelevantTurnType, HandStrengthFlagViewModel> TurnBoardFlags
        {
            get => _turnBoardFlags;
            set => _turnBoardFlags = value;
        }

        private Dictionary<RelevantRiverType, HandStrengthFlagViewModel> _riverBoardFlags;

        public Dictionary<RelevantRiverType, HandStrengthFlagViewModel> RiverBoardFlags
        {
            get => _riverBoardFlags;
            set => _riverBoardFlags = value;
        }

        private void SetupCommands()
        {
            RemoveNotCommand = new RelayCommand(RemoveNot, CanRemoveNot);
        }

        public ICommand RemoveNotCommand { get => removeNotCommand; set => removeNotCommand = value; }

        /// <summary>
        /// Subscribing here makes any toggle of any flag rebuild the summary through
        /// Ret_IsSelectedChanged.
        /// </summary>
        private HandStrengthFlagViewModel getHandStrengthFlag(bool selected, string title)
        {
            var ret = new HandStrengthFlagViewModel(selected, title, _undoRedoManager);
            ret.IsSelectedChanged += Ret_IsSelectedChanged;
            return ret;
        }

        /// <summary>
        /// A fresh Paragraph is made on each call. The running flagsSelected is passed as
        /// breakLines, so a section starts on a new line only if an earlier section wrote
        /// something: with no flop flags and some turn and river flags, the turn header opens the
        /// first line and the river header follows a LineBreak.
        /// </summary>
        private void buildKeywords()
        {
            if (_noUpdate) return;
            Paragraph = new System.Windows.Documents.Paragraph();
            var flagsSelected = false;
            flagsSelected = BuildInlines(FlopHandValues, ZenreVex.Properties.HandStrengths.Flop, false);
            flagsSelected = BuildInlines(TurnHandValues, ZenreVex.Properties.HandStrengths.Turn, flagsSelected) || flagsSelected;
            flagsSelected = BuildInlines(RiverHandValues, ZenreVex.Properties.HandStrengths.River, flagsSelected) || flagsSelected;
            flagsSelected = BuildInlines(FlopBoardFlags, ZenreVex.Properties.HandStrengths.FlopBoard, flagsSelected) || flagsSelected;
            flagsSelected = BuildInlines(TurnBoardFlags, ZenreVex.Properties.HandStrengths.TurnBoard, flagsSelected) || flagsSelected;
            flagsSelected = BuildInlines(RiverBoardFlags, ZenreVex.Properties.HandStrengths.RiverBoard, flagsSelected) || flagsSelected;

            // Concatenation starts from null, so with no inlines FormattedText stays null.
            FormattedText = null;
            foreach (var inline in Paragraph.Inlines) {
                FormattedText += XamlWriter.Save(inline);
            }

            // Empty means no flag in any of the six groups is selected.
            IsEmpty = !flagsSelected;
        }

        /// <summary>
        /// Walks the values in EnumHelper order, not dictionary order, so the text follows enum
        /// order; a key missing from the dictionary gives null and is skipped. The first selected
        /// value adds an optional LineBreak and a bold "name: " header; later ones are preceded by
        /// the OrCaps separator, e.g. "Flop: A OR B". Returns whether anything was written.
        /// </summary>
        private bool BuildInlines<T>(Dictionary<T, HandStrengthFlagViewModel> source, string name, bool breakLines = true)
        {
            var added = false;
            foreach (T value in Common.EnumHelper.GetValues<T>()) {
                source.TryGetValue(value, out HandStrengthFlagViewModel handStrengthFlag);
                if (!(handStrengthFlag?.IsSelected ?? false)) continue;
                if (added) {
                    Paragraph.Inlines.Add($" {ZenreVex.Properties.HandStrengths.OrCaps} ");
                }

                if (!added) {
                    if (breakLines)
                        Paragraph.Inlines.Add(new LineBreak());
                    Paragraph.Inlines.Add(new Run($"{name}: ") { FontWeight = FontWeights.Bold });
                    added = true;
                }
                Paragraph.Inlines.Add(handStrengthFlag.Title);
            }
            return added;
        }

        /// <summary>
        /// Repeats scope count times, e.g. 3 and "(" give "((("; a count of zero or less returns
        /// null.
        /// </summary>
        private string Scopes(int count, string scope)
        {
            string ret = null;
            for (int i = 0; i < count; i++) {
                ret += scope;
            }
            return ret;
        }

        /// <summary>
        /// The old value is captured and an undo action that sets it back is pushed before the new
        /// value is assigned; the same pattern is used for the right count and StartsWithNot.
        /// </summary>
        public void SetLeftScopesCount(int count)
        {
            var undo = LeftScopesCount;
            _undoRedoManager.Push<HandStrengthCardCellViewModel>(h => h.SetLeftScopesCount(undo), this);
            LeftScopesCount = count;
        }

        public void SetRightScopesCount(int count)
        {
            var undo = RightScopesCount;
            _undoRedoManager.Push<HandStrengthCardCellViewModel>(h => h.SetRightScopesCount(undo), this);
            RightScopesCount = count;
        }

        public void SetStartsWithNot(bool value)
        {
            var undo = StartsWithNot;
            _undoRedoManager.Push<HandStrengthCardCellViewModel>(h => h.SetStartsWithNot(undo), this);
            StartsWithNot = value;
        }

        /// <summary>
        /// Goes through SetStartsWithNot so removing the NOT can be undone.
        /// </summary>
        private void RemoveNot()
        {
            SetStartsWithNot(false);
        }

        private bool CanRemoveNot()
        {
            return StartsWithNot;
        }

        /// <summary>
        /// Any flag toggle rebuilds the summary text and IsEmpty.
        /// </summary>
        private void Ret_IsSelectedChanged(HandStrengthFlagViewModel obj)
        {
            buildKeywords();
        }
    }
}
