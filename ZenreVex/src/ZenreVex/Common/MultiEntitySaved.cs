using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Common
{
    /// <summary>
    /// Published when a multi-entity of type T was saved.
    /// </summary>
    public class MultiEntitySaved<T> : CompositePresentationEvent<T>
    {
    }
}
