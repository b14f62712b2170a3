using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Common
{
    /// <summary>
    /// Published when a multi-entity of type T was cloned; carries the source and the clone.
    /// </summary>
    public class MultiEntityCloned<T> : CompositePresentationEvent<MultiEntityClonedEventArgs<T>>
    {
    }
}
