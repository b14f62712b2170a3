using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Common;

namespace Common.TreeView.DAL.TreeSync
{
    /// <summary>
    /// Keeps every open copy of the tree of T (the main one and those of the editors) in step: a
    /// change made in one copy is made in the others, and entities created, cloned, saved or deleted
    /// anywhere are shown or dropped in all of them. Copies are held weakly, so closed editors' trees
    /// go away.
    /// </summary>
    public class TreesSyncManager<T> : ITreeObserver where T : MultiEntity
    {
        private readonly List<WeakReference<MultiEntityRootFolder<T>>> trees = new List<WeakReference<MultiEntityRootFolder<T>>>();

        public TreesSyncManager()
        {
            Workflow.EventAggregator.GetEvent<MultiEntityCreated<T>>().Subscribe(entity => ForEachTree(tree => tree.AddEntity(entity)));
            Workflow.EventAggregator.GetEvent<MultiEntityCloned<T>>().Subscribe(args => ForEachTree(tree => tree.AddEntity(args.Clon)));
            Workflow.EventAggregator.GetEvent<MultiEntityDeleted<T>>().Subscribe(entity => ForEachTree(tree => tree.RemoveEntity(entity)));
            Workflow.EventAggregator.GetEvent<MultiEntitySaved<T>>().Subscribe(entity => ForEachTree(tree => tree.FindItem(entity)?.OnEntitySaved()));
        }

        public void Add(MultiEntityRootFolder<T> tree)
        {
            lock (trees)
            {
                trees.Add(new WeakReference<MultiEntityRootFolder<T>>(tree));
            }
        }

        public List<MultiEntityRootFolder<T>> GetTrees()
        {
            lock (trees)
            {
                trees.RemoveAll(x => !x.TryGetTarget(out _));
                return trees.Select(x => x.TryGetTarget(out var tree) ? tree : null).Where(x => x != null).ToList();
            }
        }

        private void ForEachTree(Action<MultiEntityRootFolder<T>> action)
        {
            GetTrees().ForEach(action);
        }

        /// <summary>
        /// The trees other than the one the changed folder belongs to.
        /// </summary>
        private IEnumerable<MultiEntityRootFolder<T>> GetOtherTrees(ITreeItem changed)
        {
            var source = changed.GetRootFolder();
            return GetTrees().Where(tree => tree != source);
        }

        public void OnItemMoved(ITreeItem treeItem, FolderTreeItem origin, FolderTreeItem destination)
        {
            foreach (var tree in GetOtherTrees(destination))
            {
                var originCopy = tree.GetOrAddFolder(origin.GetFullPath());
                var destinationCopy = tree.GetOrAddFolder(destination.GetFullPath());
                var itemCopy = treeItem is MultiEntityTreeItem<T> entityItem
                    ? (ITreeItem)tree.FindItem(entityItem.Entity)
                    : originCopy.GetChildFolders().FirstOrDefault(x => x.FolderName == ((FolderTreeItem)treeItem).FolderName);
                if (itemCopy == null || itemCopy.ParentFolder == destinationCopy)
                    continue;

                itemCopy.ParentFolder.RemoveItem(itemCopy, false);
                destinationCopy.AddItem(itemCopy, false);
            }
        }

        public void OnFolderDeleted(FolderTreeItem folder)
        {
            foreach (var tree in GetOtherTrees(folder))
            {
                var copy = tree.GetOrAddFolder(folder.GetFullPath());
                copy.ParentFolder?.RemoveItem(copy, false);
            }
        }

        public void OnFolderCreated(FolderTreeItem folder)
        {
            foreach (var tree in GetOtherTrees(folder))
                tree.GetOrAddFolder(folder.GetFullPath());
        }

        public void OnFolderRenamed(FolderTreeItem folder, string previousFolderName)
        {
            foreach (var tree in GetOtherTrees(folder))
                tree.GetOrAddFolder(folder.ParentFolder.GetFullPath() + "\\" + previousFolderName).SetFolderNameSilently(folder.FolderName);
        }
    }
}
