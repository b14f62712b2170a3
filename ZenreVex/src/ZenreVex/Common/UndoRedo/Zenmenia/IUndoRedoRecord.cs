/*
 * Undo/redo record that can be executed and carries a name and a creation time, plus a generic
 * delegate for operations that take undo data.
 */
using System;

namespace ZenreVex.Common.UndoRedo.Zenmenia
{
    public interface IUndoRedoRecord
    {
        void Execute();
        string Name { get; }
        DateTime DateCreated { get; }
    }

    /// <summary>
    /// Delegate for an undo or redo step that receives its saved data of type T.
    /// </summary>
    public delegate void UndoRedoOperation<T>(T undoData);
}
