/*
 * Carries a tag guid, a note group id and note text as plain public fields.
 */
using System;

namespace ZenreVex.DataView
{
    public class PribeVexdEventArgs
    {
        public Guid TagGuid;

        public int NoteGroupId;

        public string NoteText;
    }
}
