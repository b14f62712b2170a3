using System;
using System.Linq;
using System.Windows.Input;
using Common;
using Placeholders;
using ZenreVex.Common.UndoRedo.Zenmenia;

namespace ZenreVex.Common
{
    /// <summary>
    /// The tree of the entities of one type (filters, badges, templates …) as the editors show it:
    /// creates, clones and opens entities and tells which entity is selected.
    /// </summary>
    public class MultiEntityRootFolder<T> : RootFolder where T : MultiEntity
    {
        public event Action<T> SelectedEntityChanged = entity => { };
        public event Action<MultiEntityTreeItem<T>> EntityCreated = item => { };
        public event Action<MultiEntityTreeItem<T>> EntityCloned = item => { };

        public MultiEntityRootFolder(string folderName, UndoRedoManager undoRedoManager, ITreeObserver observer)
            : base(folderName, undoRedoManager, observer)
        {
            SelectedItemChanged += item => SelectedEntityChanged((item as MultiEntityTreeItem<T>)?.Entity);

            CreateEntityCommand = new RelayCommand(CreateEntityExecute);
            CloneEntityCommand = new RelayCommand(CloneEntityExecute, () => SelectedEntity != null);
            EditEntityCommand = new RelayCommand(EditEntityExecute, () => SelectedEntity != null);
        }

        /// <summary>
        /// Opening an entity shows it in its own editor window (e.g. the filters of the HUD editor).
        /// </summary>
        public bool EditEntityInSeparateEditor { get; set; }

        public ICommand CreateEntityCommand { get; }

        public ICommand CloneEntityCommand { get; }

        public ICommand EditEntityCommand { get; }

        [CompareIgnore]
        public T SelectedEntity => (SelectedItem as MultiEntityTreeItem<T>)?.Entity;

        public MultiEntityTreeItem<T> FindItem(T entity)
        {
            return GetAllChildren().OfType<MultiEntityTreeItem<T>>().FirstOrDefault(item => item.Entity.Id == entity.Id);
        }

        /// <summary>
        /// The folder whose directory is the given one; missing folders on the way are added.
        /// </summary>
        public FolderTreeItem GetOrAddFolder(string directory)
        {
            var rootPath = GetFullPath().TrimEnd('\\');
            directory = directory?.TrimEnd('\\');
            if (string.IsNullOrEmpty(directory) || !directory.StartsWith(rootPath, StringComparison.OrdinalIgnoreCase))
                return this;

            FolderTreeItem folder = this;
            foreach (var name in directory.Substring(rootPath.Length).Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var child = folder.GetChildFolders().FirstOrDefault(x => string.Equals(x.FolderName, name, StringComparison.OrdinalIgnoreCase));
                if (child == null)
                {
                    child = new FolderTreeItem(name, folder, UndoRedoManager, Observer);
                    folder.AddItem(child, false);
                }

                folder = child;
            }

            return folder;
        }

        /// <summary>
        /// Shows the entity in this tree (if it isn't there yet) in the folder of its directory.
        /// </summary>
        public MultiEntityTreeItem<T> AddEntity(T entity)
        {
            var item = FindItem(entity);
            if (item == null)
            {
                var folder = GetOrAddFolder(entity.PathDirectory);
                item = new MultiEntityTreeItem<T>(entity, folder, UndoRedoManager);
                folder.AddItem(item, false);
            }

            return item;
        }

        public void RemoveEntity(T entity)
        {
            var item = FindItem(entity);
            if (item != null)
            {
                Unselect(item);
                item.ParentFolder.RemoveItem(item, false);
            }
        }

        void CreateEntityExecute()
        {
            var template = (T)Activator.CreateInstance(typeof(T));
            template.PathDirectory = (SelectedFolder ?? this).GetFullPath();
            var entity = Workflow.Get<Factory<T>>().CreateObject(template, "new " + typeof(T).Name.ToLower());

            var item = SelectNew(entity);
            EntityCreated(item);
        }

        void CloneEntityExecute()
        {
            var entity = SelectedEntity;
            var names = Workflow.Get<EntityRepository<T>>().Entities.Select(x => x.Name).ToList();
            var clone = Workflow.Get<Factory<T>>().CloneObject(UniqueNameHelper.CreateNewName(entity.Name, names), entity);

            var item = SelectNew(clone);
            EntityCloned(item);
        }

        void EditEntityExecute()
        {
            if (EditEntityInSeparateEditor)
                Workflow.Get<IMultiEntityEditorService<T>>()?.ShowEditor(SelectedEntity);
            else
                SelectedEntityChanged(SelectedEntity);
        }

        MultiEntityTreeItem<T> SelectNew(T entity)
        {
            var item = AddEntity(entity);
            item.ParentFolder.IsExpanded = true;
            ClearSelection();
            Select(item);
            return item;
        }
    }
}
