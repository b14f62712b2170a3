using HandModels;
using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Database
{
    /// <summary>
    /// Published after a hand's bookmark is removed.
    /// </summary>
    public class HandUnmarked : CompositePresentationEvent<HandRecord>
    {
    }
}
