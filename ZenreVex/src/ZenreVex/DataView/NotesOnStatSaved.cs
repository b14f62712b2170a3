using Microsoft.Practices.Prism.Events;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Published when the notes on a statistic are saved, so the note markers of that statistic update.
    /// </summary>
    public class NotesOnStatSaved : CompositePresentationEvent<NotesSavedEventArgs>
    {
    }
}
