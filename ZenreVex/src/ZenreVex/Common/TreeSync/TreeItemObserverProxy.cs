using System.Collections.Generic;
using System.Linq;
using ZenreVex.Common;

namespace Common.TreeView.DAL.TreeSync
{
    /// <summary>
    /// Hands each change of a tree on to several observers, in the given order (the files first,
    /// then the other copies of the tree).
    /// </summary>
    public class TreeItemObserverProxy : ITreeObserver
    {
        private readonly List<ITreeObserver> observers;

        public TreeItemObserverProxy(IEnumerable<ITreeObserver> observers)
        {
            this.observers = observers.Where(x => x != null).ToList();
        }

        public void OnItemMoved(ITreeItem treeItem, FolderTreeItem origin, FolderTreeItem destination)
        {
            observers.ForEach(x => x.OnItemMoved(treeItem, origin, destination));
        }

        public void OnFolderDeleted(FolderTreeItem folder)
        {
            observers.ForEach(x => x.OnFolderDeleted(folder));
        }

        public void OnFolderCreated(FolderTreeItem folder)
        {
            observers.ForEach(x => x.OnFolderCreated(folder));
        }

        public void OnFolderRenamed(FolderTreeItem folder, string previousFolderName)
        {
            observers.ForEach(x => x.OnFolderRenamed(folder, previousFolderName));
        }
    }
}
