using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Common
{
    /// <summary>
    /// Published when another item gets selected in an editor's list of items.
    /// </summary>
    public class SelectedItemChangedInItemsPool<T> : CompositePresentationEvent<T>
    {
    }
}
