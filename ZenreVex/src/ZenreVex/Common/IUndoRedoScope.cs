/*
 * Exposes the UndoRedoManager that serves a given undo/redo scope.
 */
using ZenreVex.Common.UndoRedo.Zenmenia;

namespace ZenreVex.Common
{
    public interface IUndoRedoScope
    {
        UndoRedoManager UndoRedoManager { get; }
    }
}
