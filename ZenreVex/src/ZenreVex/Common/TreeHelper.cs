/*
 * Static helpers that link tree items to the file system: finding the root, moving or deleting an
 * item's files with undo, building absolute paths, deep-cloning a multi-entity tree and loading a
 * tree from disk. LoadTree adds subfolders through the recursive LoadDirectory before top-level
 * files, and every level shares one set of entity Ids, so an entity already added anywhere is
 * skipped. MoveFile pushes an undo operation that moves the item back with the directories
 * swapped, and DeleteFile is such a move into the bin directory.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Common;
using Common.TreeView.DAL.TreeSync;
using HandModels;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Config;
using ZenreVex.Model;
using ProtoBuf;

namespace ZenreVex.Common
{
    public static class TreeHelper
    {
        /// <summary>
        /// Returns the RootFolder by going up the tree recursively.
        /// Throws if RootFolder was not found in the tree, that can only happen during a development and testing phases.
        /// </summary>
        public static RootFolder GetRootFolder(this ITreeItem item)
        {
            if (item is RootFolder)
            {
                return item as RootFolder;
            }

            var itemParent = item.ParentFolder;
            if (itemParent == null && item is RootFolder) return item as RootFolder;

            // Climbs to the folder with no parent and returns it through "as", giving null if that
            // folder is not a RootFolder. For file f in folder a under root r: itemParent is a, a
            // has parent r, so itemParent becomes r, which has no parent and is returned. An item
            // with no parent that is not a root falls through to the throw.
            while (itemParent != null)
            {
                if (itemParent.ParentFolder == null)
                {
                    return itemParent as RootFolder;
                }

                itemParent = itemParent.ParentFolder;
            }
            throw new InvalidOperationException();
        }
        public static void MoveFile(this ITreeItem item, string sourceDirectory, string destinationDirectory, UndoRedoManager undoRedoManager, bool toPushUndo = true)
        {
            if (toPushUndo)
                undoRedoManager.Push(new UndoRedoOperation<object>(x => MoveFile(item, destinationDirectory, sourceDirectory, undoRedoManager)), null, $"{nameof(MoveFile)}");

            if (!Directory.Exists(destinationDirectory))
            {
                Directory.CreateDirectory(destinationDirectory);
            }

            // Folders are copied recursively and the source deleted; files are moved directly.
            // Paths are built as directory + "\\" + partial path, e.g. "C:\\r" and "a" give
            // "C:\\r\\a".
            if (item is FolderTreeItem)
            {
                DirectoryHelper.CreateIfNotExists(destinationDirectory + "\\" + item.GetPartialPath());
                DirectoryHelper.CopyFiles(sourceDirectory + "\\" + item.GetPartialPath(), destinationDirectory + "\\" + item.GetPartialPath(), SearchOption.AllDirectories);
                Directory.Delete(sourceDirectory + "\\" + item.GetPartialPath(), true);
            }
            else
            {
                File.Move(sourceDirectory + "\\" + item.GetPartialPath(), destinationDirectory + "\\" + item.GetPartialPath());
            }
        }

        public static void DeleteFile(this ITreeItem item, UndoRedoManager undoRedoManager, bool toPushUndo = true)
        {
            // The target is Directories.Root + BinDirectory + the parent's full path with the
            // current directory text removed, e.g. a parent at currentDir + "\\data\\a" adds
            // "\\data\\a".
            item.MoveFile(item.ParentFolder.GetFullPath(),
                Directories.Root + PathsProvider.BinDirectory + item.ParentFolder.GetFullPath().Replace(Environment.CurrentDirectory, ""),
                undoRedoManager, toPushUndo);
        }

        /// <summary>
        /// Returns absolute path of the tree item
        /// </summary>
        public static string GetAbsolutePath(this ITreeItem item)
        {
            // With a parent, the result is the parent's full path, a backslash and the partial
            // path; without one, it is the partial path alone.
            return item.ParentFolder != null ? item.ParentFolder?.GetFullPath() + "\\" + item.GetPartialPath() : item.GetPartialPath();
        }

        /// <summary>
        /// Deep clone of multi entity tree
        /// </summary>
        /// <param name="treeToClone">Null to clone main hand history tree</param>
        public static MultiEntityRootFolder<T> CloneMultiEntityTree<T>(
            MultiEntityRootFolder<T> treeToClone = null,
            ITreeObserver observer = null) where T : MultiEntity
        {
            treeToClone = treeToClone ?? Workflow.Get<MultiEntityRootFolder<T>>();
            // The clone shares the source tree's undo manager. Without an explicit observer, it
            // reports to both the files sync manager and the trees sync manager, and it is
            // registered with the trees sync manager.
            var clone = new MultiEntityRootFolder<T>(
                PathsProvider.GetRelativeDir<T>(),
                treeToClone.UndoRedoManager,
                observer ?? new TreeItemObserverProxy(new ITreeObserver[] { Workflow.Get<TreesFilesSyncManager<T>>(), Workflow.Get<TreesSyncManager<T>>() }));

            if (observer == null)
            {
                Workflow.Get<TreesSyncManager<T>>().Add(clone);
            }
            // Children are cloned against the new root and added without pushing undo operations.
            treeToClone.Children.ForEach(x => clone.AddItem(x.Clone(treeToClone.UndoRedoManager, clone, clone.Observer), false));
            return clone;
        }

        public static MultiEntityRootFolder<T> LoadTree<T>(MultiEntityRootFolder<T> tree, Gurock.SmartInspect.Session log = null) where T : MultiEntity
        {
            // Shared with every recursive LoadDirectory call so that each entity Id is added once
            // across the whole tree.
            var addedEntitiesDuringLoad = new System.Collections.Generic.HashSet<int>();
            // The root directory is created if missing so the enumeration below has something to
            // read.
            DirectoryHelper.CreateIfNotExists(tree.GetFullPath());

            // load folders first
            foreach (var folderPath in Directory.GetDirectories(tree.GetFullPath()))
            {
                tree.AddItem(LoadDirectory<T>(Path.GetFileName(folderPath), folderPath, tree, addedEntitiesDuringLoad),
                    toPushUndo: false);
            }

            // load files
            foreach (var filePath in EncryptedFileStore.EnumerateFiles<T>(tree.GetFullPath(), SearchOption.TopDirectoryOnly))
            {
                try
                {
                    var multiEntity = EncryptedFileStore.LoadAny<T>(filePath);
                    if (multiEntity != null && !addedEntitiesDuringLoad.Contains(multiEntity.Id))
                    {
                        // Each entity records the directory it was actually found in.
                        multiEntity.PathDirectory = tree.GetFullPath();
                        tree.AddItem(new MultiEntityTreeItem<T>(multiEntity, tree, tree.UndoRedoManager), false);
                        addedEntitiesDuringLoad.Add(multiEntity.Id);
                    }
                }
                catch (FileLoadException e)
                {
                    log?.LogException("FileLoadException while loading " + filePath, e);
                }
                catch (CryptographicException e)
                {
                    log?.LogException("CryptographicException while loading " + filePath, e);
                }
                catch (ProtoException e)
                {
                    log?.LogException("ProtocolException while loading " + filePath, e);
                }
            }
            return tree;
        }

        public static FolderTreeItem LoadDirectory<T>(string dirName, string dirAbsolutePath, FolderTreeItem parentFolder, System.Collections.Generic.HashSet<int> addedEntitiesDuringLoad, Gurock.SmartInspect.Session log = null)
            where T : MultiEntity
        {
            // Uses the parent's undo manager and observer, so the whole loaded subtree shares
            // them.
            var folder = new FolderTreeItem(dirName, parentFolder, parentFolder.UndoRedoManager, parentFolder.Observer) { ParentFolder = parentFolder };

            // load folders first
            foreach (var folderPath in Directory.GetDirectories(dirAbsolutePath))
            {
                // The log is not passed to nested calls, so skipped files below this level are not
                // logged.
                folder.AddItem(LoadDirectory<T>(Path.GetFileName(folderPath), folderPath, folder, addedEntitiesDuringLoad),
                    toPushUndo: false);
            }

            // load files
            foreach (var filePath in EncryptedFileStore.EnumerateFiles<T>(dirAbsolutePath, SearchOption.TopDirectoryOnly))
            {
                try
                {
                    var multiEntity = EncryptedFileStore.LoadAny<T>(filePath);
                    if (multiEntity != null && !addedEntitiesDuringLoad.Contains(multiEntity.Id))
                    {
                        multiEntity.PathDirectory = dirAbsolutePath;
                        folder.AddItem(new MultiEntityTreeItem<T>(multiEntity, folder, parentFolder.UndoRedoManager), false);
                        addedEntitiesDuringLoad.Add(multiEntity.Id);
                    }
                }
                catch (FileLoadException e)
                {
                    log?.LogException("FileLoadException while loading " + filePath, e);
                }
                catch (CryptographicException e)
                {
                    log?.LogException("CryptographicException while loading " + filePath, e);
                }
                catch (ProtoException e)
                {
                    log?.LogException("ProtocolException while loading " + filePath, e);
                }
            }
            
            return folder;
        }

    }
}
