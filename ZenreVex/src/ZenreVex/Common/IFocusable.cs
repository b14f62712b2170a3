/*
 * A settable focus flag, plus a covariant generic form whose GotFocus and LostFocus events pass
 * the item of type T.
 */
using System;
using System.Windows;

namespace ZenreVex.Common
{
    public interface IFocusable
    {
        bool IsFocused { get; set; }
    }

    public interface IFocusable<out T> : IFocusable
    {
        event Action<T> GotFocus;
        event Action<T> LostFocus;
    }
}
