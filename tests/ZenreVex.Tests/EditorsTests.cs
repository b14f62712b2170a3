using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Common;
using Common.TreeView.DAL.TreeSync;
using Xunit;
using ZenreVex.Common;
using ZenreVex.Common.SearchDialog;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.Tests
{
    public class EditorsTests
    {
        [Fact]
        public void UndoAndRedoOfAChainOfEditsRestoreEachState()
        {
            var undo = new UndoRedoManager();
            var range = new RangeViewModel(new Range(0, 10), null, undo);

            range.Left = 1;
            range.Left = 2;
            range.Right = 5;

            undo.Undo();
            Assert.Equal((2.0, 10.0), (range.Left, range.Right));
            undo.Undo();
            Assert.Equal(1, range.Left);
            undo.Undo();
            Assert.Equal(0, range.Left);
            Assert.False(undo.HasUndoOperations);

            undo.Redo();
            undo.Redo();
            undo.Redo();
            Assert.Equal((2.0, 5.0), (range.Left, range.Right));
            Assert.False(undo.HasRedoOperations);
        }

        [Fact]
        public void EditsInOneTransactionUndoTogetherAndANewEditDropsRedo()
        {
            var undo = new UndoRedoManager();
            var range = new RangeViewModel(new Range(0, 10), null, undo);

            using (new UndoTransaction(undo, "both"))
            {
                range.Left = 3;
                range.Right = 7;
            }

            undo.Undo();
            Assert.Equal((0.0, 10.0), (range.Left, range.Right));

            range.Left = 4;
            Assert.False(undo.HasRedoOperations);
        }

        [Fact]
        public void SearchRanksPrefixBeforeContainedBeforeAllWords()
        {
            var policy = new SearchHitPolicyWordByWord();

            Assert.Equal(0, policy.GetHitSearchedTextPriority("3Bet IP", "3bet"));
            Assert.Equal(1, policy.GetHitSearchedTextPriority("Fold to 3Bet", "3bet"));
            Assert.Equal(2, policy.GetHitSearchedTextPriority("Fold to 3Bet IP", "ip fold"));
            Assert.Equal(int.MaxValue, policy.GetHitSearchedTextPriority("Fold to 3Bet", "cbet"));
        }

        [Fact]
        public void AHotKeyComboFiresOnlyWhenItsKeyIsPressedWithItsModifiers()
        {
            Workflow.RegisterInstance(new Moq.Mock<ISystemWideKeyMonitor>().Object);
            var monitor = new SystemWideHotKeyMonitor();
            HotKeyCombo pressed = null;
            monitor.HotKeyPressed += combo => pressed = combo;
            monitor.AddHotKeyComboToMonitor(new HotKeyCombo(ModifierKeys.Control, Key.A), null);
            var time = new DateTime(2024, 1, 1, 12, 0, 0);

            monitor.HandleSystemWideKeyDown(ModifierKeys.None, Key.A, time);
            monitor.ProcessHotKeysElapsed(time.AddMilliseconds(50));
            Assert.Null(pressed);

            monitor.HandleSystemWideKeyDown(ModifierKeys.Control, Key.A, time.AddMilliseconds(100));
            monitor.ProcessHotKeysElapsed(time.AddMilliseconds(150));
            Assert.True(pressed.IsSame(new HotKeyCombo(ModifierKeys.Control, Key.A)));
        }

        [Fact]
        public void AFolderCreatedAndAnItemMovedInOneCopyOfTheTreeAreSoInTheOtherAndUndoneInBoth()
        {
            var undo = new UndoRedoManager();
            var sync = new TreesSyncManager<ExpressionStat>();
            var tree = new MultiEntityRootFolder<ExpressionStat>("\\ExpressionStats", undo, sync);
            var otherTree = new MultiEntityRootFolder<ExpressionStat>("\\ExpressionStats", new UndoRedoManager(), sync);
            sync.Add(tree);
            sync.Add(otherTree);
            var stat = new ExpressionStat { Id = 501, Name = "WTSD" };
            var item = tree.AddEntity(stat);
            otherTree.AddEntity(stat);

            tree.CreateFolderCommand.Execute(null);
            var folder = (FolderTreeItem)tree.Children[1];
            var otherFolder = otherTree.GetChildFolders().Single();
            Assert.Equal("new folder", otherFolder.FolderName);

            folder.Receive(new List<ITreeItem> { item });
            Assert.Same(otherFolder, otherTree.FindItem(stat).ParentFolder);

            undo.Undo();
            Assert.Same(tree, item.ParentFolder);
            Assert.Same(otherTree, otherTree.FindItem(stat).ParentFolder);
        }

        [Fact]
        public void MovingItemsBetweenFoldersIsUndoneAndRedoneInOneStep()
        {
            var undo = new UndoRedoManager();
            var tree = new MultiEntityRootFolder<ExpressionStat>("\\ExpressionStats", undo, null);
            var folder = new FolderTreeItem("Regs", tree, undo, null);
            tree.AddItem(folder, false);
            var first = new MultiEntityTreeItem<ExpressionStat>(new ExpressionStat { Id = 401, Name = "Nit" }, tree, undo);
            var second = new MultiEntityTreeItem<ExpressionStat>(new ExpressionStat { Id = 402, Name = "Tag" }, tree, undo);
            tree.AddItem(first, false);
            tree.AddItem(second, false);

            folder.Receive(new List<ITreeItem> { first, second });
            Assert.Equal(new ITreeItem[] { first, second }, folder.Children);
            Assert.Same(folder, first.ParentFolder);

            undo.Undo();
            Assert.Empty(folder.Children);
            Assert.Same(tree, second.ParentFolder);
            Assert.Equal(3, tree.Children.Count);

            undo.Redo();
            Assert.Equal(2, folder.Children.Count);
            Assert.Single(tree.Children);
        }

        [Fact]
        public void AnItemRestoredFromTheBinIsBackAtItsSavePath()
        {
            var dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString());
            var bin = System.IO.Path.Combine(dir, "Bin");
            var stat = new ExpressionStat { Id = 403, Name = "Lag" };
            var repository = new Placeholders.EntityRepository<ExpressionStat>(new SaveLoadObjectProto(), dir, ".stat", bin);
            System.IO.Directory.CreateDirectory(bin);
            System.IO.File.WriteAllText(repository.GetBinPath(stat), "stat");

            repository.RestoreFromBin(stat);

            Assert.True(System.IO.File.Exists(repository.GetSavePath(stat)));
            Assert.Same(stat, repository.FindById(403));
        }
    }
}
