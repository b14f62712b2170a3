using HandModels;
using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Import
{
    /// <summary>
    /// Published for each hand the auto import has stored, with the parsed hand.
    /// </summary>
    public class HandAutoImported : CompositePresentationEvent<HandRecord>
    {
    }
}
