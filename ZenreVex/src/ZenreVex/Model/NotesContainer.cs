using System;
using ZenreVex.Common;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// Shows the player's notes of one note group; notes are tied to it by its Id.
    /// </summary>
    [ProtoContract]
    public class NotesContainer : ProtoObject
    {
        [ProtoMember(1)]
        public Guid Id = Guid.NewGuid();

        [ProtoMember(2)]
        public string NoteGroupTitle;

        public NoteGroup NoteGroup => new NoteGroup { Id = Id, Title = NoteGroupTitle };
    }
}
