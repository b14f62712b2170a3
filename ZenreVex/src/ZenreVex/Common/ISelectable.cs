/*
 * Selection state as a settable flag, a covariant generic form with Selected and Unselected
 * events, and an observer for selectable entity view models.
 */
using System;

namespace ZenreVex.Common
{
    public interface ISelectable
    {
        bool IsSelected { get; set; }
    }

    public interface ISelectable<out T> : ISelectable
    {
        event Action<T> Unselected;
        event Action<T> Selected;
    }

    /// <summary>
    /// Told of a change in selection through the SelectableEntityViewModel wrapping an entity of
    /// type T.
    /// </summary>
    public interface ISelectableEntityViewModelObserver<T>
    {
        void OnSelectedChanged(SelectableEntityViewModel<T> entityVm);
    }

}
