using System;

namespace ZenreVex.Common.UndoRedo.Zenmenia
{
    /// <summary>
    /// Groups the operations pushed until Dispose into one undo step; nested transactions join the
    /// outermost one. A null manager makes it do nothing.
    /// </summary>
    public class UndoTransaction : IDisposable
    {
        private readonly UndoRedoManager manager;

        public UndoTransaction(UndoRedoManager manager, string name = "")
        {
            this.manager = manager;
            manager?.BeginTransaction(name);
        }

        public void Dispose()
        {
            manager?.EndTransaction();
        }
    }
}
