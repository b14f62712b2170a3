using HandModels;
using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Database
{
    /// <summary>
    /// Published after a hand is bookmarked.
    /// </summary>
    public class HandMarked : CompositePresentationEvent<HandRecord>
    {
    }
}
