/*
 * Acts as the root of a folder tree, and also as the tree's selection scope and undo/redo scope.
 * The constructor passes the undo manager and observer to the base class, builds the commands and
 * attaches a search box whose controller searches this root word by word. Clicks arrive through
 * OnSelectionInitiated, which keeps selectedItems and the anchor up to date through Select,
 * Unselect and ClearSelection. Select also sets SelectedItem, which raises SelectedItemChanged and
 * drives SelectedFolder. Create-folder and delete run inside an UndoTransaction, while cut copies
 * the visible selection, or the search-mode selection during a search, into Buffer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Common;
using ZenreVex.Common.SearchDialog;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Config;
using ZenreVex.Model;

namespace ZenreVex.Common
{
    public class RootFolder : FolderTreeItem, IParentWindowClosingObserver, ISelectionScope, IUndoRedoScope
    {
        [CompareIgnore]
        public UndoRedoManager UndoRedoManager
        {
            get
            {
                return this.undoRedoManager;
            }
            set
            {
                this.undoRedoManager = value;
            }
        }

        UndoRedoManager undoRedoManager;
        /// <summary>
        /// Last item passed to Select or assigned directly; ClearSelection and Unselect leave it
        /// unchanged.
        /// </summary>
        object selectedItem;
        /// <summary>
        /// Starts with an empty handler so the setter can invoke it without a null check.
        /// </summary>
        public event Action<object> SelectedItemChanged = item => { };

        public RootFolder(string folderName, UndoRedoManager undoRedoManager, ITreeObserver observer) : base(folderName, null, undoRedoManager, observer)
        {
            // Must be assigned before InitCommands, which reads UndoRedoManager to bind the undo
            // and redo commands.
            UndoRedoManager = undoRedoManager;
            Observer = observer;

            InitCommands();

            SearchBox = new SearchBoxViewModel(new SearchController(this, new SearchHitPolicyWordByWord(), this,
                150));

            // The root starts expanded so its top-level children are visible at once.
            IsExpanded = true;
        }

        #region Navigation

        /// <summary>
        /// The root of the tree SelectedItem may be either FileTreeItem or root FolderTreeItem.
        /// This method is termed to return closes folder for select item
        /// </summary>
        [CompareIgnore]
        public FolderTreeItem SelectedFolder
        {
            get
            {
                // A selected folder is returned as is; any other item yields its parent, e.g. a
                // file inside folder "a" gives "a".
                return SelectedItem as FolderTreeItem ?? SelectedItem.Cast<ITreeItem>()?.ParentFolder;
            }
        }

        [CompareIgnore]
        public object SelectedItem
        {
            get
            {
                return this.selectedItem;
            }
            set
            {
                // Uses reference comparison: SelectedItemChanged fires only for a different
                // object, but PropertyChanged is raised on every set.
                var raiseEvent = this.selectedItem != value;
                this.selectedItem = value;
                if (raiseEvent)
                {
                    SelectedItemChanged(value);
                }

                RaisePropertyChanged(nameof(SelectedItem));
            }
        }

        SearchBoxViewModel searchBox;
        public SearchBoxViewModel SearchBox
        {
            get { return searchBox; }
            set { searchBox = value; RaisePropertyChanged(nameof(SearchBox)); }
        }

        #endregion

        #region Path

        public override string GetFullPath()
        {
            // Directories.Root and FolderName are joined with no separator in between.
            return Directories.Root + FolderName;
        }

        public override string GetPartialPath()
        {
            // The root's partial path is its full path, so GetAbsolutePath on the root (which has
            // no parent) gives the full path.
            return GetFullPath();
        }

        #endregion

        #region Commands

        ICommand cutSelectionCommand;
        public ICommand CutSelectionCommand { get => cutSelectionCommand; set { cutSelectionCommand = value; } }
        RelayCommand<FolderTreeItem> createFolderCommand;
        public RelayCommand<FolderTreeItem> CreateFolderCommand { get => createFolderCommand; set => createFolderCommand = value; }
        ICommand deleteSelectionCommand;
        public ICommand DeleteSelectionCommand { get => deleteSelectionCommand; set => deleteSelectionCommand = value; }
        ICommand undoCommand;
        public ICommand UndoCommand { get => undoCommand; set => undoCommand = value; }
        ICommand redoCommand;
        public ICommand RedoCommand { get => redoCommand; set => redoCommand = value; }

        public void InitCommands()
        {
            CutSelectionCommand = new RelayCommand(CutSelectionExecute, CanCutSelectionExecute);
            CreateFolderCommand = new RelayCommand<FolderTreeItem>(CreateFolderExecute);
            DeleteSelectionCommand = new RelayCommand(DeleteSelectionExecute);
            // The method group captures the manager instance at this moment, so reassigning
            // UndoRedoManager later does not rebind Undo and Redo, although the CanExecute lambdas
            // read the property on every call.
            UndoCommand = new RelayCommand(UndoRedoManager.Undo, () => UndoRedoManager.HasUndoOperations);
            RedoCommand = new RelayCommand(UndoRedoManager.Redo, () => UndoRedoManager.HasRedoOperations);
        }

        public virtual void DeleteSelectionExecute()
        {
            // Every removal in the block is grouped into one undo transaction named after the
            // method.
            using (new UndoTransaction(UndoRedoManager, $"{nameof(DeleteSelectionExecute)}"))
            {
                // ToList takes a snapshot first because RemoveItem changes the collections that
                // the selection is enumerated from; OnDeleted runs before each item leaves its
                // parent.
                GetAllVisibileSelection().ToList().ForEach(item => { item.OnDeleted(); item.ParentFolder.RemoveItem(item); });
            }
        }

        void CreateFolderExecute(FolderTreeItem parentToBe)
        {
            using (new UndoTransaction(UndoRedoManager, $"{nameof(CreateFolderExecute)}"))
            {
                // Target falls back from the explicit argument to the selected folder and then to
                // the root itself.
                parentToBe = parentToBe ?? SelectedFolder ?? this;

                // The name is made unique only against the sibling folders' names under the target
                // parent.
                var folderToBe = new FolderTreeItem(
                    UniqueNameHelper.CreateNewName("new folder", parentToBe.GetChildFolders().Select(folder => folder.FolderName).ToList()),
                    parentToBe,
                    UndoRedoManager,
                    Observer);

                parentToBe.AddItem(folderToBe);
                Observer.OnFolderCreated(folderToBe);

                // Expanding the parent makes the new folder visible, and edit mode lets the user
                // rename it at once.
                parentToBe.IsExpanded = true;
                folderToBe.IsInEditMode = true;
            }
        }

        bool CanCutSelectionExecute()
        {
            // While a search is active, the items that count are the selection in search mode, not
            // the selection in the normal tree.
            if (SearchBox.IsSearching)
            {
                return FolderTreeItem.CanMoveItems(GetAllVisibleSelectionInSearchMode().ToList());

            }
            return FolderTreeItem.CanMoveItems(GetAllVisibileSelection().ToList());
        }

        void CutSelectionExecute()
        {
            if (SearchBox.IsSearching)
                Buffer.SetData(GetAllVisibleSelectionInSearchMode().ToList());
            else
                Buffer.SetData(GetAllVisibileSelection().ToList());
        }

        #endregion


        public override object GetDragData()
        {
            // The root gives no drag payload.
            return null;
        }

        #region Selection

        /// <summary>
        /// Items currently marked selected; selectionAnchor is the item a shift-click range starts
        /// from.
        /// </summary>
        List<ITreeItem> selectedItems = new List<ITreeItem>();
        ITreeItem selectionAnchor;

        public void OnSelectionInitiated(SelectionInitiatedArgs e)
        {
            var selectionSource = e.Source.Cast<ITreeItem>();

            // Ctrl toggles one item and leaves the anchor where it is.
            if (e.IsControlPressed)
            {
                if (selectionSource.IsSelected)
                {
                    Unselect(selectionSource);
                }
                else
                {
                    Select(selectionSource);
                }
            }
            else if (e.IsShiftPressed && this.selectionAnchor != null)
            {
                // Walks the sorted visible items, selecting from whichever of anchor and clicked
                // item comes first until both have been seen. With A B C D, anchor B and a click
                // on D, A is skipped, B, C and D are selected, and the loop breaks at D. Existing
                // selections are kept and the anchor does not move. If the anchor is not in the
                // list, everything from the clicked item to the end is selected.
                bool startSelection = false;
                bool finishSelection = false;
                var items = GetAllVisibleChildrenSorted();
                foreach (var item in items)
                {
                    if (item == this.selectionAnchor)
                    {
                        startSelection = true;
                    }

                    if (item == selectionSource)
                    {
                        finishSelection = true;
                    }

                    if (startSelection || finishSelection)
                    {
                        Select(item);
                    }

                    if (startSelection && finishSelection)
                    {
                        break;
                    }
                }
            }
            else
            {
                // A right-click on an already selected item keeps the current multi-selection
                // intact.
                if (e.IsRightButtonPressed && selectionSource.IsSelected)
                {
                    return;
                }

                // A plain click replaces the selection and makes the clicked item the new anchor.
                ClearSelection();
                this.selectionAnchor = selectionSource;
                Select(selectionSource);
            }
        }

        public void Select(ITreeItem item)
        {
            // AddIfNotContains keeps the list free of duplicates when the same item is selected
            // twice.
            this.selectedItems.AddIfNotContains(item);
            item.IsSelected = true;
            SelectedItem = item;
        }

        public void Unselect(ITreeItem item)
        {
            this.selectedItems.RemoveIfExists(item);
            item.IsSelected = false;
        }

        public void ClearSelection()
        {
            // Flags are cleared before the list is emptied, since the list is what locates the
            // items to unflag.
            this.selectedItems.ForEach(item => item.IsSelected = false);
            this.selectedItems.Clear();
        }

        #endregion

        public virtual void OnParentWindowClosing()
        {

        }
    }

}
