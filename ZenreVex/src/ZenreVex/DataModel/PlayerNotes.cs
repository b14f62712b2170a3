using System.Collections.Generic;
using ProtoBuf;
using ZenreVex.Poker;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// The notes of one player, or of an alias when AliasId is set; stored as one protobuf file.
    /// </summary>
    [ProtoContract]
    public class PlayerNotes
    {
        [ProtoMember(1)]
        public NicknameRoom Player;

        [ProtoMember(2)]
        public int AliasId;

        [ProtoMember(3)]
        public List<Note> Notes = new List<Note>();

        public bool IsAliasNotes => AliasId != 0;

        public bool IsEmpty()
        {
            return Notes == null || Notes.Count == 0;
        }

        /// <summary>
        /// The ids of the filters (stats) that have a note.
        /// </summary>
        public HashSet<int> GetFilterIdsWithNotes()
        {
            var ids = new HashSet<int>();
            if (Notes != null)
                foreach (var note in Notes)
                    if (note.FilterId != 0)
                        ids.Add(note.FilterId);
            return ids;
        }

        public void AddNotes(IEnumerable<Note> notes)
        {
            Notes.AddRange(notes);
        }
    }
}
