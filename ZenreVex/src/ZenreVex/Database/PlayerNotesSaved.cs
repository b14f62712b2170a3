using ZenreVex.DataModel;
using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Database
{
    /// <summary>
    /// Published after a player's or alias's notes are saved.
    /// </summary>
    public class PlayerNotesSaved : CompositePresentationEvent<PlayerNotes>
    {
    }
}
