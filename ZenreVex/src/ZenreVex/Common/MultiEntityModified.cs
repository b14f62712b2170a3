using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Common
{
    /// <summary>
    /// Published when a multi-entity of type T was modified.
    /// </summary>
    public class MultiEntityModified<T> : CompositePresentationEvent<T>
    {
    }
}
