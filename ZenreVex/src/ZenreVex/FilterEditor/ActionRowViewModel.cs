/*
 * Holds one row of filter actions as a list of ActionInFilterViewModel children, loaded from and
 * written back to an ActionRow model. Additions and removals go through InsertAction and
 * RemoveAction. Each records the opposite operation on the shared UndoRedoManager, keeps a
 * neighbouring action selected, and publishes ActionAdded or ActionRemoved on
 * Workflow.EventAggregator. Every later change to Actions is passed to the parent
 * StreetFilterOptionsViewModel and refreshes IsActionsEmpty, which IsDefault and the row style
 * depend on.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace ZenreVex.FilterEditor
{
    public class ActionRowViewModel : ViewModelBase<ActionRow>, ISelectable
    {
        private readonly UndoRedoManager undoRedoManager;
        private ObservableCollection<ActionInFilterViewModel> actions = new ObservableCollection<ActionInFilterViewModel>();
        /// <summary>
        /// True only while SetModel loads model actions, so InsertAction does not select each
        /// loaded action.
        /// </summary>
        private bool isSettingModels;
        private bool isSelected;
        private bool isActionsEmpty;
        // is this row first in list
        private bool isFirstInList;
        private RelayCommand<FilterActionTypes> addNewActionCommand;
        private RelayCommand<ActionInFilterViewModel> removeActionCommand;

        /// <summary>
        /// Passes false to the base so SetModel runs here, after undoRedoManager is set, because
        /// InsertAction opens an UndoTransaction on it even when no undo entry is pushed. The
        /// CollectionChanged handler is attached only after loading, so the initial actions do not
        /// notify the parent.
        /// </summary>
        public ActionRowViewModel(ActionRow model, UndoRedoManager undoRedoManager, object parent)
            : base(model, false, parent)
        {
            this.undoRedoManager = undoRedoManager;
            SetModel(model);
            AddNewActionCommand = new RelayCommand<FilterActionTypes>(AddNewAction);
            RemoveActionCommand = new RelayCommand<ActionInFilterViewModel>(RemoveAction);

            Actions.CollectionChanged += ActionsChanged;
            IsActionsEmpty = Actions.Count == 0;
        }

        public override void SetModel(ActionRow model)
        {
            isSettingModels = true;
            // Loaded actions are added with pushUndo false, so opening a model leaves no undo
            // entries.
            model.Actions.ForEach(it => AddAction(new ActionInFilterViewModel(it, true, this), false));
            isSettingModels = false;
        }

        public override ActionRow GetModel(ActionRow model)
        {
            // Replaces the model's list with a new one built from each child's own GetModel, in
            // display order.
            model.Actions = Actions.Select(it => it.GetModel()).ToList();

            return model;
        }

        public ObservableCollection<ActionInFilterViewModel> Actions
        {
            get => actions;

            set
            {
                actions = value;
                RaisePropertyChanged(nameof(Actions));
            }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                bool isChanged = isSelected != value;
                isSelected = value;
                RaisePropertyChanged(nameof(IsSelected));

                // Events fire only on a real change: setting true twice publishes
                // ActionRowSelected once, while PropertyChanged is raised on every set.
                if (isChanged && value)
                {
                    Workflow.EventAggregator.GetEvent<ActionRowSelected>().Publish(this);
                }

                if (isChanged && !value)
                {
                    Workflow.EventAggregator.GetEvent<ActionRowUnselected>().Publish(this);
                }
            }
        }

        /// <summary>
        /// The value is computed from Actions.Count, so the setter's role is to raise
        /// PropertyChanged for bindings.
        /// </summary>
        public bool IsActionsEmpty
        {
            get { return Actions.Count == 0; }
            set
            {
                isActionsEmpty = value;
                RaisePropertyChanged(nameof(IsActionsEmpty));
            }
        }

        public bool IsDefault => IsActionsEmpty;

        public bool IsFirstInList
        {
            get { return isFirstInList; }
            set
            {
                isFirstInList = value;
                RaisePropertyChanged(nameof(IsFirstInList));
            }
        }

        public RelayCommand<FilterActionTypes> AddNewActionCommand
        {
            get { return addNewActionCommand; }
            set { addNewActionCommand = value; }
        }

        public RelayCommand<ActionInFilterViewModel> RemoveActionCommand
        {
            get { return removeActionCommand; }
            set { removeActionCommand = value; }
        }

        public void AddAction(ActionInFilterViewModel action, bool pushUndo = true)
        {
            InsertAction(Actions.Count, action, pushUndo);
        }

        public void InsertAction(int index, ActionInFilterViewModel action, bool pushUndo = true)
        {
            using (new UndoTransaction(undoRedoManager, "InsertActoin"))
            {
                // The undo step removes this same action instance again.
                if (pushUndo)
                {
                    undoRedoManager.Push<ActionRowViewModel>(
                        new UndoRedoOperation<ActionRowViewModel>(actionRow => actionRow.RemoveAction(action)),
                        this);
                }
                Actions.Insert(index, action);

                // A newly inserted action takes the selection, except during model loading or if
                // it is already selected.
                if (!isSettingModels && !action.IsSelected)
                {
                    action.IsSelected = true;
                }

                Workflow.EventAggregator.GetEvent<ActionAdded>().Publish(action);
            }
        }

        public void RemoveAction(ActionInFilterViewModel action)
        {
            using (new UndoTransaction(undoRedoManager, "RemoveActoin"))
            {
                // The index is read before removal so the undo step can reinsert at the same
                // position and the next selection can be chosen. Example: removing B from [A, B,
                // C] records 1, leaves [A, C] and selects C. Removing C records 2, leaves [A, B]
                // and selects B. Removing the only action selects nothing.
                int actionIndex = Actions.IndexOf(action);

                action.IsSelected = false;
                undoRedoManager.Push<ActionRowViewModel>(
                    new UndoRedoOperation<ActionRowViewModel>(
                        actionRow => actionRow.InsertAction(actionIndex, action, pushUndo: true)),
                    this);

                Actions.Remove(action);

                if (Actions.Count > actionIndex)
                {
                    Actions[actionIndex].IsSelected = true;
                }
                else if (Actions.Count > 0)
                {
                    Actions.Last().IsSelected = true;
                }

                Workflow.EventAggregator.GetEvent<ActionRemoved>().Publish(action);
            }
        }

        private void AddNewAction(FilterActionTypes type)
        {
            // Builds a new model from the enum value through the FilterActionTypesHelper
            // extensions, then adds it with an undo entry and selects it.
            AddAction(new ActionInFilterViewModel(
                new ActionInFilter(type.GetActionType(),
                    type.IsPlayersAction(), null), true, this));
        }

        private void ActionsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ViewModelTreeHelper.FindParent<StreetFilterOptionsViewModel>(this).OnChildRowItemsChanged(this);
            IsActionsEmpty = Actions.Count == 0;
        }
    }
}
