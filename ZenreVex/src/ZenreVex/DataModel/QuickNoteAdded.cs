using Microsoft.Practices.Prism.Events;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// Published when a quick note has been stored for a player, so open note views can show it.
    /// </summary>
    public class QuickNoteAdded : CompositePresentationEvent<QuickNoteAddedEventArgs>
    {
    }
}
