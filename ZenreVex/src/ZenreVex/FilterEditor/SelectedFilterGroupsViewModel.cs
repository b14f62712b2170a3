/*
 * Holds the FilterGroupViewModel items built from a list of FilterGroup models and keeps them in
 * step with edits made elsewhere. The add command copies selected groups that are not yet present
 * into the list, all inside one undo transaction. Saved and deleted group notifications from the
 * event aggregator refresh or remove the items whose model Id matches.
 */
using System.Collections;
using System.Linq;
using Common;
using static Common.Workflow;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// Provides access to a ViewModel of Selected Filter Groups.
    /// </summary>
    public class SelectedFilterGroupsViewModel : ListViewModel<FilterGroup, FilterGroupViewModel>
    {
        private readonly Common.UndoRedo.Zenmenia.UndoRedoManager undoRedoManager;

        private RelayCommand<IList> addItemsCommand;

        /// <summary>
        /// Creates an instance of SelectedFilterGroupsViewModel.
        /// </summary>
        public SelectedFilterGroupsViewModel(System.Collections.Generic.List<FilterGroup> model, Common.UndoRedo.Zenmenia.UndoRedoManager undoRedoManager = null, System.Func<FilterGroup, FilterGroupViewModel> createViewModelContructor = null)
            : base(model, undoRedoManager, createViewModelContructor)
        {
            this.undoRedoManager = undoRedoManager;

            // The command is enabled only when the selection is non-null and holds at least one
            // group not already in Items; selecting two groups that are both present disables it.
            AddItemsCommand = new RelayCommand<IList>(OnAddItems, IsItemsAviableToAdd);

            // These subscriptions mirror saves and deletions of groups made by other view models
            // into this list.
            EventAggregator.GetEvent<MultiEntitySaved<FilterGroup>>().Subscribe(OnFilterGroupSaved);
            EventAggregator.GetEvent<MultiEntityDeleted<FilterGroup>>().Subscribe(OnFilterGroupDeleted);
        }

        /// <summary>
        /// Gets or sets the current AddItemsCommand.
        /// </summary>
        public RelayCommand<IList> AddItemsCommand
        {
            get
            {
                return addItemsCommand;
            }

            set
            {
                addItemsCommand = value;
            }
        }

        private void OnAddItems(IList selectedItems)
        {
            // Wrapping the loop in one transaction lets a multi-item add be undone as a single
            // step.
            using (new Common.UndoRedo.Zenmenia.UndoTransaction(undoRedoManager, ""))
            {
                foreach (FilterGroupViewModel item in selectedItems)
                {
                    // Groups already present are skipped, so the list gets no duplicates.
                    if (!Items.Contains(item))
                    {
                        AddItem(item);
                    }
                }
            }
        }

        private bool IsItemsAviableToAdd(IList selectedItems)
        {
            if (selectedItems == null)
            {
                return false;
            }
            
            foreach (FilterGroupViewModel item in selectedItems)
            {
                if (!Items.Contains(item))
                {
                    return true;
                }
            }

            return false;
        }

        private void OnFilterGroupSaved(FilterGroup filterGroup)
        {
            // Only the first item with the saved Id is reloaded; FilterGroupViewModel.SetModel
            // blocks its own Save while reloading, so this does not save the group again.
            Items.FirstOrDefault(fg => fg.Model.Id == filterGroup.Id)?.SetModel(filterGroup);
        }

        private void OnFilterGroupDeleted(FilterGroup filterGroup)
        {
            // ToList copies Items first so that RemoveItem can change the collection while every
            // item with the deleted Id is removed.
            Items.ToList().Where(fg => fg.Model.Id == filterGroup.Id).ForEach(fg => RemoveItem(fg));
        }
    }
}
