using System.IO;
using System.Linq;
using ZenreVex.Common;

namespace Common.TreeView.DAL.TreeSync
{
    /// <summary>
    /// Keeps the directories and files of the entities in step with the changes made in their
    /// trees, and the entities' directories with the files.
    /// </summary>
    public class TreesFilesSyncManager<T> : ITreeObserver where T : MultiEntity
    {
        public void OnItemMoved(ITreeItem treeItem, FolderTreeItem origin, FolderTreeItem destination)
        {
            treeItem.MoveFile(origin.GetFullPath(), destination.GetFullPath(), destination.UndoRedoManager, false);
            UpdateEntitiesDirectories(treeItem);
        }

        /// <summary>
        /// The directory goes to the bin; undo brings it back.
        /// </summary>
        public void OnFolderDeleted(FolderTreeItem folder)
        {
            if (Directory.Exists(folder.GetFullPath()))
                folder.DeleteFile(folder.UndoRedoManager);
        }

        public void OnFolderCreated(FolderTreeItem folder)
        {
            DirectoryHelper.CreateIfNotExists(folder.GetFullPath());
        }

        public void OnFolderRenamed(FolderTreeItem folder, string previousFolderName)
        {
            var previousPath = folder.ParentFolder.GetFullPath() + "\\" + previousFolderName;
            if (Directory.Exists(previousPath))
                Directory.Move(previousPath, folder.GetFullPath());
            else
                DirectoryHelper.CreateIfNotExists(folder.GetFullPath());

            UpdateEntitiesDirectories(folder);
        }

        private static void UpdateEntitiesDirectories(ITreeItem treeItem)
        {
            var items = treeItem is FolderTreeItem folder
                ? folder.GetAllChildren().OfType<MultiEntityTreeItem<T>>()
                : new[] { treeItem }.OfType<MultiEntityTreeItem<T>>();

            foreach (var item in items)
                item.Entity.PathDirectory = item.ParentFolder.GetFullPath();
        }
    }
}
