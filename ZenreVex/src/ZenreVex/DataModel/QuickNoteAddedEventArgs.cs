using System;
using ZenreVex.Model;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// The note just stored, the player it is about and the note group it went into.
    /// </summary>
    public class QuickNoteAddedEventArgs
    {
        public Guid NoteGroupId;
        public PlayerAliasKey Player;
        public Note Note;
    }
}
