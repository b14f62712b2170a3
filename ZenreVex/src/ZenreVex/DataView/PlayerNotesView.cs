using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using ZenreVex.Database;
using ZenreVex.Model;
using Placeholders;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A player's notes, one editable notes container per note group of the HUD. The window that
    /// shows it saves the edited notes on closing (SaveNotesInWindowHelper).
    /// </summary>
    public class PlayerNotesView : StackPanel
    {
        public const double MinNoteWidth = 250;
        public const double MaxNoteWidth = 500;

        public PlayerNotesView(PlayerAliasKey player, GameTypeProfile gameType, IEnumerable<NoteGroup> noteGroups, ViewState context)
        {
            Player = player;
            GameType = gameType;
            var playerNotes = PlayerAliasNotesProvider.GetNotes(player);
            foreach (var noteGroup in noteGroups)
            {
                var notes = NotesHelper.GetNotesToShow(noteGroup.Title, noteGroup.Id, playerNotes.Notes, context).ToList();
                Children.Add(new NotesContainerManualView(noteGroup.Title, noteGroup.Id, notes, player, MinNoteWidth, MaxNoteWidth));
            }
        }

        public PlayerAliasKey Player { get; }

        public GameTypeProfile GameType { get; }
    }
}
