using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Common.SearchDialog;
using ZenreVex.Common.UndoRedo.Zenmenia;

namespace ZenreVex.Common
{
    /// <summary>
    /// A folder of a tree of entities (a directory on disk). Adding and removing items is pushed to
    /// the tree's undo manager; creating, renaming, moving and deleting is reported to the observer,
    /// which keeps the files and the other copies of the tree in step.
    /// </summary>
    public class FolderTreeItem : ObservableObject, ITreeItem, IDragSource, IDropReceiver<List<ITreeItem>>,
        ISearchableFolder, ISearchableItemsProvider
    {
        private string folderName;
        private FolderTreeItem parentFolder;
        private bool isSelected;
        private bool isExpanded;
        private bool isInEditMode;
        private bool hasSearchHitedItems;

        public FolderTreeItem(string folderName, FolderTreeItem parentFolder, UndoRedoManager undoRedoManager, ITreeObserver observer)
        {
            this.folderName = folderName;
            this.parentFolder = parentFolder;
            UndoRedoManager = undoRedoManager;
            Observer = observer;
            Children = new ObservableCollection<ITreeItem>();
            PasteCommand = new RelayCommand(PasteExecute, () => Buffer.HasData<List<ITreeItem>>());
        }

        [CompareIgnore]
        public UndoRedoManager UndoRedoManager { get; set; }

        [CompareIgnore]
        public ITreeObserver Observer { get; set; }

        public ObservableCollection<ITreeItem> Children { get; }

        public ICommand PasteCommand { get; }

        /// <summary>
        /// A new name renames the directory through the observer; the rename can be undone.
        /// </summary>
        public string FolderName
        {
            get => folderName;
            set
            {
                if (folderName == value || string.IsNullOrWhiteSpace(value))
                    return;

                var previousName = folderName;
                UndoRedoManager?.Push<string>(x => FolderName = x, previousName, nameof(FolderName));
                folderName = value;
                Observer?.OnFolderRenamed(this, previousName);
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Sets the name without telling anyone: used when another tree was renamed already.
        /// </summary>
        public void SetFolderNameSilently(string name)
        {
            folderName = name;
            RaisePropertyChanged(nameof(FolderName));
        }

        [CompareIgnore]
        public FolderTreeItem ParentFolder
        {
            get => parentFolder;
            set => parentFolder = value;
        }

        [CompareIgnore]
        public object Parent
        {
            get => ParentFolder;
            set => ParentFolder = value as FolderTreeItem;
        }

        public bool IsSelected
        {
            get => isSelected;
            set { isSelected = value; RaisePropertyChanged(); }
        }

        public bool IsExpanded
        {
            get => isExpanded;
            set { isExpanded = value; RaisePropertyChanged(); }
        }

        public bool IsInEditMode
        {
            get => isInEditMode;
            set { isInEditMode = value; RaisePropertyChanged(); }
        }

        public bool HasSearchHitedItems
        {
            get => hasSearchHitedItems;
            set { hasSearchHitedItems = value; RaisePropertyChanged(); }
        }

        #region Path

        public virtual string GetFullPath()
        {
            return ParentFolder.GetFullPath() + "\\" + FolderName;
        }

        public virtual string GetPartialPath()
        {
            return FolderName;
        }

        #endregion

        #region Children

        public void AddItem(ITreeItem item, bool toPushUndo = true)
        {
            item.ParentFolder = this;
            Children.Add(item);

            if (toPushUndo)
                UndoRedoManager?.Push<ITreeItem>(x => RemoveItem(x), item, nameof(AddItem));
        }

        /// <summary>
        /// An item that is not (or no longer) a child is left as it is.
        /// </summary>
        public void RemoveItem(ITreeItem item, bool toPushUndo = true)
        {
            if (!Children.Remove(item))
                return;

            if (toPushUndo)
                UndoRedoManager?.Push<ITreeItem>(x => AddItem(x), item, nameof(RemoveItem));
        }

        public IEnumerable<FolderTreeItem> GetChildFolders()
        {
            return Children.OfType<FolderTreeItem>();
        }

        /// <summary>
        /// All items below this folder, folders before their contents.
        /// </summary>
        public IEnumerable<ITreeItem> GetAllChildren()
        {
            foreach (var child in Children.ToList())
            {
                yield return child;
                if (child is FolderTreeItem folder)
                {
                    foreach (var grandChild in folder.GetAllChildren())
                        yield return grandChild;
                }
            }
        }

        /// <summary>
        /// The selected items below this folder, leaving out those whose folder is selected too (they
        /// go with it).
        /// </summary>
        public IEnumerable<ITreeItem> GetAllVisibileSelection()
        {
            foreach (var child in Children.ToList())
            {
                if (child.IsSelected)
                    yield return child;
                else if (child is FolderTreeItem folder)
                {
                    foreach (var item in folder.GetAllVisibileSelection())
                        yield return item;
                }
            }
        }

        /// <summary>
        /// While searching only the hits are shown, so only selected hits count.
        /// </summary>
        public IEnumerable<ITreeItem> GetAllVisibleSelectionInSearchMode()
        {
            return GetAllChildren().Where(item => item.IsSelected && item is ISearchableItem searchable && searchable.HitsSearchCriteria);
        }

        /// <summary>
        /// The items in the order the tree shows them: sorted, the contents of expanded folders
        /// under their folder.
        /// </summary>
        public IEnumerable<ITreeItem> GetAllVisibleChildrenSorted()
        {
            foreach (var child in Children.OrderBy(x => x, new TreeItemsSortComparer()).ToList())
            {
                yield return child;
                if (child is FolderTreeItem folder && folder.IsExpanded)
                {
                    foreach (var item in folder.GetAllVisibleChildrenSorted())
                        yield return item;
                }
            }
        }

        /// <summary>
        /// Items can be moved when there are some and none of them is a root.
        /// </summary>
        public static bool CanMoveItems(List<ITreeItem> items)
        {
            return items != null && items.Count > 0 && items.All(item => item.ParentFolder != null && !(item is RootFolder));
        }

        #endregion

        #region Move

        /// <summary>
        /// Moves the items into this folder as one undo step. A folder is not moved into itself or
        /// below itself.
        /// </summary>
        public void MoveItems(List<ITreeItem> items)
        {
            if (!CanMoveItems(items))
                return;

            using (new UndoTransaction(UndoRedoManager, nameof(MoveItems)))
            {
                foreach (var item in items.Where(CanReceive).ToList())
                {
                    MoveItem(item, this);
                }
            }
        }

        private void MoveItem(ITreeItem item, FolderTreeItem destination)
        {
            var origin = item.ParentFolder;
            origin.RemoveItem(item, false);
            destination.AddItem(item, false);
            UndoRedoManager?.Push<ITreeItem>(x => MoveItem(x, origin), item, nameof(MoveItem));
            Observer?.OnItemMoved(item, origin, destination);
        }

        private bool CanReceive(ITreeItem item)
        {
            if (item.ParentFolder == this)
                return false;

            for (var folder = this; folder != null; folder = folder.ParentFolder)
            {
                if (folder == item)
                    return false;
            }

            return true;
        }

        public bool OnDragOver(List<ITreeItem> obj)
        {
            return CanMoveItems(obj) && obj.Any(CanReceive);
        }

        public void Receive(List<ITreeItem> obj)
        {
            MoveItems(obj);
        }

        private void PasteExecute()
        {
            MoveItems(Buffer.GetData<List<ITreeItem>>());
            Buffer.SetData(null);
        }

        /// <summary>
        /// Dragging a selected item drags the whole selection of the tree.
        /// </summary>
        public virtual object GetDragData()
        {
            if (IsSelected && this.GetRootFolder() is RootFolder root)
                return root.GetAllVisibileSelection().ToList();

            return new List<ITreeItem> { this };
        }

        #endregion

        #region ITreeItem

        public void Select(bool toSelect = true)
        {
            var root = this.GetRootFolder();
            if (toSelect)
                root.Select(this);
            else
                root.Unselect(this);
        }

        /// <summary>
        /// Deletes the contents first, then tells the observer, which moves the directory to the bin.
        /// </summary>
        public virtual void OnDeleted()
        {
            Children.ToList().ForEach(child => child.OnDeleted());
            Observer?.OnFolderDeleted(this);
        }

        public virtual ITreeItem Clone(UndoRedoManager undoRedoManager, FolderTreeItem parentFolder, ITreeObserver observer)
        {
            var clone = new FolderTreeItem(FolderName, parentFolder, undoRedoManager, observer) { IsExpanded = IsExpanded };
            Children.ForEach(child => clone.AddItem(child.Clone(undoRedoManager, clone, observer), false));
            return clone;
        }

        #endregion

        #region Search

        public IEnumerable<ISearchableFolder> GetChildSearhableFolders()
        {
            return GetChildFolders();
        }

        public IEnumerable<ISearchableItem> GetChildSearchableItems()
        {
            return Children.OfType<ISearchableItem>();
        }

        public IEnumerable<ISearchableItem> GetSearchableItems()
        {
            return GetAllChildren().OfType<ISearchableItem>();
        }

        #endregion

        public override string ToString() => FolderName;
    }
}
