using System.Collections.Generic;
using ZenreVex.Model;
using Placeholders;

namespace ZenreVex.DataView
{
    /// <summary>
    /// What the notes icon of a HUD panel needs to open its windows: the player, the game type and
    /// the view state of the HUD.
    /// </summary>
    public class NotesIconManualViewModel
    {
        public NotesIconManualViewModel(PlayerAliasKey playerAliasKey, GameTypeProfile gameType, ViewState context)
        {
            PlayerAliasKey = playerAliasKey;
            GameType = gameType;
            Context = context;
        }

        public PlayerAliasKey PlayerAliasKey { get; }

        public GameTypeProfile GameType { get; }

        public ViewState Context { get; }

        public IEnumerable<NoteGroup> GetNoteGroups() => Context.GetNoteGroups();
    }
}
