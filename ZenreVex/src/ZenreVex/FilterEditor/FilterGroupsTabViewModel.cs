using System;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// This is a ViewModel for filter groups tab. Filter groups tab is used to select filter and filter groups. 
    /// </summary>
    public class FilterGroupsTabViewModel : ViewModelBase<Filter>, ISelectable, IUndoRedoScope
    {
        /// <summary>
        /// Raize an event when this ViewModel selected.
        /// </summary>
        public event Action<FilterGroupsTabViewModel> Selected = delegate { };

        private Common.UndoRedo.Zenmenia.UndoRedoManager undoRedoManager;

        /// <summary>  
        /// Undo/Redo manager.
        /// </summary>
        public Common.UndoRedo.Zenmenia.UndoRedoManager UndoRedoManager
        {
            get
            {
                return undoRedoManager;
            }

            set
            {
                undoRedoManager = value;
            }
        }

        /// <summary>
        /// ViewModel of the available filter groups. 
        /// </summary>
        private AvailableFilterGroupsViewModel availableGroups;

        /// <summary>
        /// ViewModel of the pane with postflop filter groups.
        /// </summary>
        private SelectedFilterGroupsViewModel postflopGroups;

        /// <summary>
        /// ViewModel of the pane with board filter groups.
        /// </summary>
        private SelectedFilterGroupsViewModel boardGroups;
        

        /// <summary>
        /// Is this view model selected.
        /// </summary>
        private bool isSelected;

        /// <summary>
        /// Is the filter a default filter with empty filter groups.
        /// </summary>
        private bool isDefault;

        /// <summary>
        /// Creates an instance of FilterGroupsTabViewModel.
        /// </summary>
        public FilterGroupsTabViewModel(Filter model, Common.UndoRedo.Zenmenia.UndoRedoManager undoRedoManager, object parent = null)
            : base(model, false, parent)
        {
            // The manager is assigned before SetModel because the two selected-group lists are
            // built with it; assigning it later would leave them with a null manager.
            UndoRedoManager = undoRedoManager;
            SetModel(model);
            AvailableGroups = new AvailableFilterGroupsViewModel(UndoRedoManager);            
        }

        /// <summary>
        /// Sets the specified model.
        /// </summary>
        public override void SetModel(Filter model)
        {
            // Each call builds new list view models, so the subscriptions below attach to the new
            // Items collections and the property setters notify the view of the replacement.
            PostflopGroups = new SelectedFilterGroupsViewModel(model.GroupsIds.GetEntities<FilterGroup>().ToList(), UndoRedoManager);
            BoardGroups = new SelectedFilterGroupsViewModel(model.BoardGroupsIds.GetEntities<FilterGroup>().ToList(), UndoRedoManager);

            // IsDefault is computed before the handlers are attached, so it already matches the
            // freshly loaded lists, for example true when both id lists are empty.
            CheckIsDefault();

            PostflopGroups.Items.CollectionChanged += OnPostflopGroupsCollectionChanged;
            BoardGroups.Items.CollectionChanged += OnBoardGroupsCollectionChanged;
        }

        /// <summary>
        /// Gets the specified instance of the model.
        /// </summary>
        public override Filter GetModel(Filter model)
        {
            // Only ids are written back, in list order; a group removed from a pane disappears
            // from the saved id list, and an empty pane yields an empty list.
            model.GroupsIds = PostflopGroups.GetModel().Select(fg => fg.Id).ToList();
            model.BoardGroupsIds = BoardGroups.GetModel().Select(fg => fg.Id).ToList();

            return model;
        }

        /// <summary>
        /// Gets or sets the current AvailableGroups.
        /// </summary>
        public AvailableFilterGroupsViewModel AvailableGroups
        {
            get
            {
                return availableGroups;
            }

            set
            {
                availableGroups = value;
                RaisePropertyChanged(nameof(AvailableGroups));
            }
        }

        /// <summary>
        /// Gets or sets the current PostflopGroups.
        /// </summary>
        public SelectedFilterGroupsViewModel PostflopGroups
        {
            get
            {
                return postflopGroups;
            }

            set
            {
                postflopGroups = value;
                RaisePropertyChanged(nameof(PostflopGroups));
            }
        }

        /// <summary>
        /// Gets or sets the current BoardGroups.
        /// </summary>
        public SelectedFilterGroupsViewModel BoardGroups
        {
            get
            {
                return boardGroups;
            }

            set
            {
                boardGroups = value;
                RaisePropertyChanged(nameof(BoardGroups));
            }
        }        

        /// <summary>
        /// Gets or sets the current IsSelected.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }

            set
            {
                var oldValue = isSelected;
                isSelected = value;

                // Selected fires only on a false-to-true change, so setting true twice raises it
                // once, while PropertyChanged is raised on every set.
                if (oldValue != value && value == true)
                {
                    Selected(this);
                }

                RaisePropertyChanged(nameof(IsSelected));
            }
        }

        /// <summary>
        /// Gets or sets the current IsDefault.
        /// </summary>
        public bool IsDefault 
        {
            get
            {
                return isDefault;
            }

            set 
            { 
                isDefault = value; 
                RaisePropertyChanged(nameof(IsDefault)); 
            }
        }

        /// <summary>
        /// Update the IsDefault.
        /// </summary>
        private void CheckIsDefault()
        {
            // True only when both panes are empty; one postflop group and zero board groups gives
            // false.
            IsDefault = BoardGroups.Items.Count == 0 && PostflopGroups.Items.Count == 0;
        }

        /// <summary>
        /// Raised when collection of the postflop groups is changed.
        /// </summary>
        private void OnPostflopGroupsCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            // Any add, remove or reset of either pane recomputes IsDefault, so the empty-state
            // display follows undo and redo as well as direct edits.
            CheckIsDefault();
        }

        /// <summary>
        /// Raised when collection of the board groups is changed.
        /// </summary>
        private void OnBoardGroupsCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            CheckIsDefault();
        }
    }
}
