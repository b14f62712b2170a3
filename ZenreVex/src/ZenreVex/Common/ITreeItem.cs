/*
 * Item in a folder tree that can be selected, deleted and cloned, and that knows its parent
 * folder.
 */
using ZenreVex.Common.UndoRedo.Zenmenia;

namespace ZenreVex.Common
{
    /// <summary>
    /// The global prefix is needed because, inside ZenreVex.Common, the bare name Common would
    /// resolve to this namespace and not to the top-level Common namespace.
    /// </summary>
    public interface ITreeItem : ISelectable, global::Common.IHasParent
    {
        string GetPartialPath();
        FolderTreeItem ParentFolder { get; set; }
        void Select(bool toSelect = true);
        void OnDeleted();
        
        /// <summary>
        /// Cloning takes the undo/redo manager, the new parent folder and the tree observer, so a
        /// copy can be attached elsewhere with its own wiring.
        /// </summary>
        ITreeItem Clone(UndoRedoManager undoRedoManager, FolderTreeItem parentFolder, ITreeObserver observer);
    }
}
