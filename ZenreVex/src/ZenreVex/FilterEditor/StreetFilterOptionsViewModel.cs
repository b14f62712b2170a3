/*
 * Holds the filter options for one street: its StreetDetails editor and an observable list of
 * action rows that ends with an empty row for adding the next action. Inserts and removals go
 * through the undo-redo manager inside UndoTransaction scopes, and each pushes its inverse.
 * GetModel drops default rows and default street details, so only entered data is stored.
 * ActionRowViewModel instances get this object as parent. Their row-change callback prunes empty
 * rows and re-adds the trailing empty row. IsFirstInList marks the first row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using dalbeRel;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.FilterEditor;
using ZenreVex.Model;
using Common;
using ZenreVex.Helpers;

namespace ZenreVex.FilterEditor
{
    public class StreetFilterOptionsViewModel : ViewModelBase<StreetFilterOptions>
    {
        private readonly UndoRedoManager undoRedoManager;
        private Streets street;
        private bool isPreflopStreet;
        private StreetDetailsViewModel streetDetails;
        private ObservableCollection<ActionRowViewModel> actionRows = new ObservableCollection<ActionRowViewModel>();
        private RelayCommand<ActionRowViewModel> removeActionRowCommand;
        
        /// <summary>
        /// SetModel runs before the CollectionChanged subscription, which is why SetModel calls
        /// UpdateIsFirstInList itself.
        /// </summary>
        public StreetFilterOptionsViewModel(StreetFilterOptions model, Streets street, UndoRedoManager undoRedoManager) : base(model, false)
        {
            this.undoRedoManager = undoRedoManager;
            Street = street;
            SetModel(model);
            RemoveActionRowCommand = new RelayCommand<ActionRowViewModel>(RemoveActionRow); 
            ActionRows.CollectionChanged += (s, a) => UpdateIsFirstInList();
            IsPreflopStreet = Street == Streets.Preflop;
        }

        public override void SetModel(StreetFilterOptions model)
        {
            StreetDetails = new StreetDetailsViewModel(model.StreetDetails ?? new StreetDetails(), Street);
            // Stored default rows are skipped. Loaded rows are added without undo entries, so
            // loading cannot be undone.
            model.ActionRows.Where(x => !x.IsDefault()).ForEach(x => AddActionRow(new ActionRowViewModel(x, undoRedoManager, this), false));
            // Appends the trailing empty row that the user fills to add a new action.
            AddEmptyActionRow(false);
            UpdateIsFirstInList();
        }

        public override StreetFilterOptions GetModel(StreetFilterOptions model)
        {
            model.Street = Street;
            // Default details are saved as null, matching the null that SetModel replaces with a
            // fresh StreetDetails.
            model.StreetDetails = StreetDetails.IsDefault ? null : StreetDetails.GetModel();
            model.ActionRows = ActionRows.Where(x => !x.IsDefault).Select(x => x.GetModel()).ToList();

            return model;
        }

        public Streets Street
        {
            get => street;
            set => street = value;
        }

        public bool IsPreflopStreet 
        {
            get => isPreflopStreet;
            set => isPreflopStreet = value;
        }

        public StreetDetailsViewModel StreetDetails
        {
            get => streetDetails; 
            set => streetDetails = value;
        }

        public ObservableCollection<ActionRowViewModel> ActionRows
        {
            get => actionRows;
            set
            {
                actionRows = value;
                RaisePropertyChanged("ActionRows");
            }
        }

        public RelayCommand<ActionRowViewModel> RemoveActionRowCommand
        {
            get => removeActionRowCommand; 
            set => removeActionRowCommand = value;
        }

        public void AddEmptyActionRow(bool pushUndo = true)
        {
            AddActionRow(new ActionRowViewModel(new ActionRow(), undoRedoManager, this), pushUndo);
        }

        public void AddActionRow(ActionRowViewModel action, bool pushUndo = true)
        { 
            InsertActionRow(ActionRows.Count, action, pushUndo);
        }

        public void InsertActionRow(int index, ActionRowViewModel action, bool pushUndo = true)
        {
            using (new UndoTransaction(undoRedoManager, "InsertActionRow"))
            {
                // The undo entry removes this same row instance, so undoing an insert takes it
                // back out.
                if (pushUndo) undoRedoManager.Push(x => x.RemoveActionRow(action), this, "");
                ActionRows.Insert(index, action);
            }
        }
        
        public void RemoveActionRow(ActionRowViewModel action)
        {
            using (new UndoTransaction(undoRedoManager, "RemoveActoinRow"))
            {
                int index = ActionRows.IndexOf(action);
                if (index == -1) { return; } // Action already removed
                
                // Undo puts the row back at the index it had. Example: a row removed from position
                // 1 returns to position 1.
                undoRedoManager.Push(x => x.InsertActionRow(index, action), this, "");

                action.IsSelected = false;

                ActionRows.Remove(action);

                // Selection moves to the row that took the removed row's place, or else to the new
                // last row. Example: removing B from [A, B, C] selects C, while removing C selects
                // B.
                if (ActionRows.Count > index)
                {
                    ActionRows[index].IsSelected = true;
                }
                else if (ActionRows.Count > 0)
                {
                    ActionRows.Last().IsSelected = true;
                }

                // The removed row's actions are deselected before ActionRowRemoved is published to
                // other listeners.
                action.Actions.ForEach(x => x.IsSelected = false);
                global::Common.Workflow.EventAggregator.GetEvent<ActionRowRemoved>().Publish(action);
            }
        }

        public void OnChildRowItemsChanged(ActionRowViewModel actionRow)
        {
            // The last row is captured before pruning so the trailing placeholder is not removed.
            var lastRow = ActionRows.Last();
            // Other empty rows are removed straight from the collection with no undo entry. The
            // changed row goes through RemoveActionRow, so its removal can be undone.
            ActionRows.RemoveAll(x => x.IsActionsEmpty && lastRow != x && x != actionRow);

            if (actionRow != null && actionRow.IsActionsEmpty)
            {
                RemoveActionRow(actionRow);
            }

            // If the old last row now has actions, a new empty row is appended without an undo
            // entry.
            if (!lastRow.IsActionsEmpty)
            {
                AddActionRow(new ActionRowViewModel(new ActionRow(), undoRedoManager, this), false);
            }
        }

        public void UpdateIsFirstInList()
        {
            // Every flag is cleared first, so exactly one row, the first, ends up marked; an empty
            // list leaves none marked.
            ActionRows.ForEach(x => x.IsFirstInList = false);

            var first = ActionRows.FirstOrDefault();
            if (first != null)
            {
                first.IsFirstInList = true;
            }
        }
    }
}
