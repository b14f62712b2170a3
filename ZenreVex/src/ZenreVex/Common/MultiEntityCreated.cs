using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Common
{
    /// <summary>
    /// Published when a multi-entity of type T was created.
    /// </summary>
    public class MultiEntityCreated<T> : CompositePresentationEvent<T>
    {
    }
}
