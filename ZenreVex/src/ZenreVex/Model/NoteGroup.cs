using System;

namespace ZenreVex.Model
{
    /// <summary>
    /// A group of player notes as a notes container shows it: notes carry the group's Id, the
    /// Title names it.
    /// </summary>
    public class NoteGroup
    {
        public Guid Id;

        public string Title;
    }
}
