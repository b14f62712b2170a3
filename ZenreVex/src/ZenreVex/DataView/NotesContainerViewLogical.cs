/*
 * Builds the view for one notes container. It keeps the container, the statistics data, the view
 * state and a minimum width from the constructor and reads them only when GetRootView runs. At
 * that point it picks this container's notes from the player's notes through NotesHelper and hands
 * them to a manual notes view.
 */
using System.Windows;
using ZenreVex.Model;
using Common;
using System.Collections.Generic;
using ZenreVex.DataModel;
using System.Linq;
using ZenreVex;

namespace ZenreVex.DataView
{
    public class NotesContainerViewLogical : FrameworkElementLogical
    {
        private readonly NotesContainer _notesContainer;
        private readonly StatisticsViewData _data;
        private readonly Placeholders.ViewState _context;
        private readonly double _minWidth;

        public NotesContainerViewLogical(NotesContainer notesContainer, StatisticsViewData data, Placeholders.ViewState context, double minWidth)
        {
            _notesContainer = notesContainer;
            _data = data;
            _context = context;
            _minWidth = minWidth;
        }

        public override FrameworkElement GetRootView()
        {
            // If the player has no notes loaded, an empty list is used instead of filtering, so
            // the view is still built with no notes in it.
            var notes = _data.PlayerNotes != null ? NotesHelper.GetNotesToShow(_notesContainer.NoteGroupTitle, _notesContainer.Id, _data.PlayerNotes.Notes, _context).ToList() : new List<Note>();

            return new NotesContainerManualView(_notesContainer.NoteGroupTitle, _notesContainer.Id, notes, _data.PlayerAliasKey, _minWidth, double.PositiveInfinity);
        }
    }
}
