/*
 * Edits one Filter through five tab view models. SetModel copies the name and the
 * BuildSecondDiagram flag, builds every tab from the same model, and hooks each tab's Selected
 * event so that SelectedTab follows whichever tab raises it. GetModel runs the other way: each tab
 * writes its part back onto the target model. Undo and redo go to the selected tab's own
 * UndoRedoManager. Renames are written to storage as soon as they happen, while the rest of the
 * filter is saved only through SaveCommand.
 */
using App.Choices;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using ZenreVex.Replayer;
using Placeholders;
using System;

namespace ZenreVex.FilterEditor
{
    public class FilterViewModel : ViewModelBase<Filter>
    {
        #region FIELDS
        private string _name;
        private bool _isNameInEditMode;

        private FilterActionTabViewModel _actionTab;
        private HandStrengthTabViewModel _handStrengthTab;
        private PreflopTabViewModel _preflopTab;
        private BetSizingTabViewModel _betSizing;
        private FilterGroupsTabViewModel _groups;
        private bool _isActionDetailsCollapsed;

        /// <summary>
        /// Typed as object because it can hold any of the five tab view models; UndoExecute and
        /// RedoExecute test it for IUndoRedoScope.
        /// </summary>
        private object _selectedTab;

        private bool _buildSecondDiagram;
        private bool _isSelected;
        public UndoRedoManager UndoRedoManager = new UndoRedoManager();
        private bool _isEditingBlocked;
        #endregion

        #region CTOR
        public FilterViewModel(Filter model, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        {
            RegisterEvents();
        }
        #endregion

        #region OVERRIDES
        public override void SetModel(Filter model)
        {
            // On the first call _name is still null, so this assignment skips the immediate
            // repository save that the setter performs for later renames.
            Name = model.Name;

            // ActionTab, HandStrengthTab, BetSizing and Groups each get a fresh UndoRedoManager,
            // so their undo histories are kept apart; PreflopTab is built without one.
            ActionTab = new FilterActionTabViewModel(model, new UndoRedoManager(), true, this);
            HandStrengthTab = new HandStrengthTabViewModel(model, new UndoRedoManager(), true, this);
            PreflopTab = new PreflopTabViewModel(model, true);
            BetSizing = new BetSizingTabViewModel(model, new UndoRedoManager());
            Groups = new FilterGroupsTabViewModel(model, new UndoRedoManager());

            // These are hooked before ActionTab.IsSelected is set below, so any Selected event
            // raised by that assignment reaches OnTabSelected.
            ActionTab.Selected += OnTabSelected;
            HandStrengthTab.Selected += OnTabSelected;
            PreflopTab.Selected += OnTabSelected;
            BetSizing.Selected += OnTabSelected;
            Groups.Selected += OnTabSelected;

            ActionTab.IsSelected = true;

            BuildSecondDiagram = model.BuildSecondDiagram;

            // Editing is blocked only when the filter is locked and is either hidden in the editor
            // or AccessGuard.IsPro returns false for its PackId. Example: locked, visible, pro
            // pack gives false; locked, visible, not pro gives true; an unlocked filter is never
            // blocked.
            IsEditingBlocked = model.IsLocked && (model.IsHiddenInEditor || !AccessGuard.IsPro(model.PackId));
        }

        public override Filter GetModel(Filter model)
        {
            // The name is trimmed only on the way out; if Name was never set, model.Name becomes
            // null.
            model.Name = Name?.Trim();

            // Each tab writes its part into the same instance, which is then returned.
            ActionTab.GetModel(model);
            HandStrengthTab.GetModel(model);
            PreflopTab.GetModel(model);
            BetSizing.GetModel(model);
            Groups.GetModel(model);

            model.BuildSecondDiagram = BuildSecondDiagram;

            return model;
        }
        #endregion

        #region PROPERTIES
        public string Name
        {
            get => _name;
            set
            {
                // Blank or whitespace input is ignored, so clearing the text box keeps the
                // previous name.
                if (string.IsNullOrWhiteSpace(value))
                    return;

                if (_name == value)
                    return;

                // A non-null _name means this is a rename after the initial load. The stored
                // entity is looked up by Model.Id and its new name is saved at once, independent
                // of SaveCommand. If no stored entity is found, only the in-memory name changes.
                if (_name != null)
                {
                    var m = Workflow.Get<EntityRepository<Filter>>().FindById(Model.Id);
                    if (m != null)
                    {
                        m.Name = value;
                        m.SaveEntity();
                    }
                }

                _name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        public bool IsNameInEditMode
        {
            get => _isNameInEditMode;
            set
            {
                _isNameInEditMode = value;
                RaisePropertyChanged(nameof(IsNameInEditMode));
            }
        }

        public FilterActionTabViewModel ActionTab
        {
            get => _actionTab;
            set
            {
                _actionTab = value;
                RaisePropertyChanged(nameof(ActionTab));
            }
        }

        public HandStrengthTabViewModel HandStrengthTab
        {
            get => _handStrengthTab;
            set
            {
                _handStrengthTab = value;
                RaisePropertyChanged(nameof(HandStrengthTab));
            }
        }

        public PreflopTabViewModel PreflopTab
        {
            get => _preflopTab;
            set
            {
                _preflopTab = value;
                RaisePropertyChanged(nameof(PreflopTab));
            }
        }

        public BetSizingTabViewModel BetSizing
        {
            get => _betSizing;
            set
            {
                _betSizing = value;
                RaisePropertyChanged(nameof(BetSizing));
            }
        }

        public FilterGroupsTabViewModel Groups
        {
            get => _groups;
            set
            {
                _groups = value;
                RaisePropertyChanged(nameof(Groups));
            }
        }

        public bool IsActionDetailsCollapsed
        {
            get => _isActionDetailsCollapsed;
            set
            {
                _isActionDetailsCollapsed = value;
                RaisePropertyChanged(nameof(IsActionDetailsCollapsed));
            }
        }

        public object SelectedTab
        {
            get => _selectedTab;
            set
            {
                _selectedTab = value;
                RaisePropertyChanged(nameof(SelectedTab));
            }
        }

        public bool BuildSecondDiagram
        {
            get => _buildSecondDiagram;
            set
            {
                _buildSecondDiagram = value;
                RaisePropertyChanged(nameof(BuildSecondDiagram));
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                RaisePropertyChanged(nameof(IsSelected));
            }
        }

        public bool IsEditingBlocked
        {
            get => _isEditingBlocked;
            set
            {
                _isEditingBlocked = value;
                RaisePropertyChanged(nameof(IsEditingBlocked));
            }
        }
        #endregion

        #region EVENT HANDLERS
        /// <summary>
        /// Receives the tab that raised Selected; that tab becomes the target of undo and redo.
        /// </summary>
        private void OnTabSelected(object tabSender)
        {
            SelectedTab = tabSender;
        }
        #endregion

        #region METHODS
        public void UndoExecute()
        {
            // Does nothing when no tab is selected, when the tab is not an IUndoRedoScope, or when
            // its undo history is empty.
            if (SelectedTab is IUndoRedoScope && ((IUndoRedoScope)SelectedTab).UndoRedoManager.HasUndoOperations)
            {
                ((IUndoRedoScope)SelectedTab).UndoRedoManager.Undo();
            }
        }

        public void RedoExecute()
        {
            // Mirrors UndoExecute for the redo stack.
            if (SelectedTab is IUndoRedoScope && ((IUndoRedoScope)SelectedTab).UndoRedoManager.HasRedoOperations)
            {
                ((IUndoRedoScope)SelectedTab).UndoRedoManager.Redo();
            }
        }
        #endregion

        /// <summary>
        /// Called from the constructor; only SaveCommand is created here.
        /// </summary>
        private void RegisterEvents()
        {
            SaveCommand = new RelayCommand(SaveExecute);
        }

        public System.Windows.Input.ICommand SaveCommand { get; set; }

        public System.Windows.Input.ICommand CloneCommand { get; set; }

        /// <summary>
        /// A new RelayCommand is created on every read; it only switches the name into edit mode.
        /// </summary>
        public System.Windows.Input.ICommand RenameCommand => new RelayCommand(Rename);

        /// <summary>
        /// Collects the tab state through the base class's parameterless GetModel overload and
        /// persists the result.
        /// </summary>
        public void SaveExecute()
        {
            GetModel().SaveEntity();
        }

        private void Rename()
        {
            IsNameInEditMode = true;
        }
    }
}
