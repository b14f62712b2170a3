using ZenreVex.DataModel;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The notes of a player on one statistic (filter) were saved.
    /// </summary>
    public class NotesSavedEventArgs
    {
        public PlayerAliasKey Player;
        public PlayerNotes PlayerNotes;
        public int FilterId;
    }
}
