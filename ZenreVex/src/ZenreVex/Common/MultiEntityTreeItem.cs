using System.Collections.Generic;
using System.Linq;
using Common;
using Placeholders;
using ZenreVex.Common.SearchDialog;
using ZenreVex.Common.UndoRedo.Zenmenia;

namespace ZenreVex.Common
{
    /// <summary>
    /// One entity (one file) in a tree of entities. Several trees may show the same entity object.
    /// </summary>
    public class MultiEntityTreeItem<T> : ObservableObject, ITreeItem, IMultipleDragSource, ISearchableItem where T : MultiEntity
    {
        private bool isSelected;
        private bool hitsSearchCriteria;
        private int searchPriority;

        public MultiEntityTreeItem(T entity, FolderTreeItem parentFolder, UndoRedoManager undoRedoManager)
        {
            Entity = entity;
            ParentFolder = parentFolder;
            UndoRedoManager = undoRedoManager;
        }

        public T Entity { get; }

        public string Name => Entity.Name;

        [CompareIgnore]
        public UndoRedoManager UndoRedoManager { get; }

        [CompareIgnore]
        public FolderTreeItem ParentFolder { get; set; }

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

        public string SearchableText => Entity.Name;

        public bool HitsSearchCriteria
        {
            get => hitsSearchCriteria;
            set { hitsSearchCriteria = value; RaisePropertyChanged(); }
        }

        public int SearchPriority
        {
            get => searchPriority;
            set { searchPriority = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// The entity's file name.
        /// </summary>
        public string GetPartialPath()
        {
            return Entity.GetFileName();
        }

        public void Select(bool toSelect = true)
        {
            var root = this.GetRootFolder();
            if (toSelect)
                root.Select(this);
            else
                root.Unselect(this);
        }

        /// <summary>
        /// Moves the entity to the bin; undo restores it. Every tree drops (and on undo gets back) its
        /// item through the entity events.
        /// </summary>
        public void OnDeleted()
        {
            DeleteEntity(Entity);
        }

        private void DeleteEntity(T entity)
        {
            UndoRedoManager?.Push<T>(RestoreEntity, entity, nameof(OnDeleted));
            Workflow.Get<EntityRepository<T>>().MoveToBin(entity);
        }

        private void RestoreEntity(T entity)
        {
            UndoRedoManager?.Push<T>(DeleteEntity, entity, nameof(RestoreEntity));
            Workflow.Get<EntityRepository<T>>().RestoreFromBin(entity);
            Workflow.EventAggregator.GetEvent<MultiEntityCreated<T>>().Publish(entity);
        }

        /// <summary>
        /// The copy shows the same entity.
        /// </summary>
        public ITreeItem Clone(UndoRedoManager undoRedoManager, FolderTreeItem parentFolder, ITreeObserver observer)
        {
            return new MultiEntityTreeItem<T>(Entity, parentFolder, undoRedoManager);
        }

        /// <summary>
        /// Dragging a selected item drags the whole selection of the tree (to move it to a folder);
        /// the entity goes along, so it can be dropped on cells and lists.
        /// </summary>
        public List<object> GetDragDatas()
        {
            var items = IsSelected
                ? this.GetRootFolder().GetAllVisibileSelection().ToList()
                : new List<ITreeItem> { this };
            return new List<object> { items, Entity };
        }

        /// <summary>
        /// Tells the views that the entity's name (and so its file name) changed.
        /// </summary>
        public void OnEntitySaved()
        {
            RaisePropertyChanged(nameof(Name));
        }

        public override string ToString() => Entity.Name;
    }
}
