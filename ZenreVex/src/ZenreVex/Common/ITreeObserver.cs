/*
 * Told of folder tree changes: moves with their origin and destination, and folder deletion,
 * creation and renaming.
 */
namespace ZenreVex.Common
{
    public interface ITreeObserver
    {
        void OnItemMoved(ITreeItem treeItem, FolderTreeItem origin, FolderTreeItem destination);
        void OnFolderDeleted(FolderTreeItem folder);
        void OnFolderCreated(FolderTreeItem folder);
        /// <summary>
        /// The old name is passed because, by the time this runs, the folder may already carry its
        /// new one.
        /// </summary>
        void OnFolderRenamed(FolderTreeItem folder, string previousFolderName);
    }
}
