using System;
using System.Collections.Generic;

namespace ZenreVex.Common.UndoRedo.Zenmenia
{
    /// <summary>
    /// Keeps the undo and redo histories. An edit pushes the operation that reverses it; while an
    /// undo runs, what it pushes goes to the redo history, and the other way round. Operations
    /// pushed inside an <see cref="UndoTransaction"/> are undone as one step.
    /// </summary>
    public class UndoRedoManager
    {
        private readonly Stack<IUndoRedoRecord> undoStack = new Stack<IUndoRedoRecord>();
        private readonly Stack<IUndoRedoRecord> redoStack = new Stack<IUndoRedoRecord>();
        private bool isUndoing;
        private bool isRedoing;
        private TransactionRecord transaction;
        private int transactionDepth;

        public bool HasUndoOperations => undoStack.Count > 0;

        public bool HasRedoOperations => redoStack.Count > 0;

        public void Push<T>(UndoRedoOperation<T> operation, T undoData, string name = "")
        {
            Add(new OperationRecord<T>(operation, undoData, name));
        }

        public void Undo()
        {
            if (!HasUndoOperations)
                return;

            Run(undoStack.Pop(), undoing: true);
        }

        public void Redo()
        {
            if (!HasRedoOperations)
                return;

            Run(redoStack.Pop(), undoing: false);
        }

        internal void BeginTransaction(string name)
        {
            if (transactionDepth++ == 0)
                transaction = new TransactionRecord(name);
        }

        internal void EndTransaction()
        {
            if (--transactionDepth > 0)
                return;

            var finished = transaction;
            transaction = null;
            if (finished.Records.Count > 0)
                Add(finished);
        }

        private void Run(IUndoRedoRecord record, bool undoing)
        {
            isUndoing = undoing;
            isRedoing = !undoing;
            try
            {
                using (new UndoTransaction(this, record.Name))
                {
                    record.Execute();
                }
            }
            finally
            {
                isUndoing = false;
                isRedoing = false;
            }
        }

        private void Add(IUndoRedoRecord record)
        {
            if (transaction != null)
            {
                transaction.Records.Add(record);
            }
            else if (isUndoing)
            {
                redoStack.Push(record);
            }
            else
            {
                undoStack.Push(record);
                // A new edit (not a redo) makes the redo history obsolete.
                if (!isRedoing)
                    redoStack.Clear();
            }
        }

        private class OperationRecord<T> : IUndoRedoRecord
        {
            private readonly UndoRedoOperation<T> operation;
            private readonly T undoData;

            public OperationRecord(UndoRedoOperation<T> operation, T undoData, string name)
            {
                this.operation = operation;
                this.undoData = undoData;
                Name = name;
                DateCreated = DateTime.Now;
            }

            public string Name { get; }

            public DateTime DateCreated { get; }

            public void Execute() => operation(undoData);
        }

        private class TransactionRecord : IUndoRedoRecord
        {
            public readonly List<IUndoRedoRecord> Records = new List<IUndoRedoRecord>();

            public TransactionRecord(string name)
            {
                Name = name;
                DateCreated = DateTime.Now;
            }

            public string Name { get; }

            public DateTime DateCreated { get; }

            /// <summary>
            /// Reverses the steps in the opposite order to the one they were pushed in.
            /// </summary>
            public void Execute()
            {
                for (var i = Records.Count - 1; i >= 0; i--)
                    Records[i].Execute();
            }
        }
    }
}
