using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Common
{
    /// <summary>
    /// Published when a multi-entity of type T was deleted.
    /// </summary>
    public class MultiEntityDeleted<T> : CompositePresentationEvent<T>
    {
    }
}
