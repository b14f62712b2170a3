/*
 * Exposes settable WPF undo and redo commands so a view can bind both of them.
 */
using System.Windows.Input;

namespace ZenreVex.Common
{ 
    public interface IHasUndoRedoCommands
    {
        ICommand UndoCommand{ get; set; }
        ICommand RedoCommand { get; set; }
    }
}
