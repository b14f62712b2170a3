/*
 * Receives a WPF key event and returns a bool about it, by its name whether the key was handled.
 */
using System.Windows.Input;

namespace ZenreVex.Common
{
    public interface IKeyboardScope
    {
        bool OnKeyPressed(KeyEventArgs e);
    }
}
