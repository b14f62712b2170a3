/*
 * Code-behind for an editable list of the notes attached to one stat filter for one player. The
 * constructor takes that filter's notes, and on Loaded each one is queued onto the dispatcher and
 * appended as a NoteManualView. Mouse presses, mouse releases and text edits all set RequiresSave.
 * That rewrites the player's notes for this filter and publishes NotesOnStatSaved, which
 * StatNoteMarkerVisibilityController listens to. An empty box is offered again by inserting a
 * blank note at the top whenever every box has text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Threading;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public partial class StatNotesListView
    {
        private readonly int _filterId;
        private readonly StatisticsViewData _data;
        private readonly Placeholders.ViewState _context;
        private readonly double _minNoteWidth;
        private readonly double _maxInitialNoteWidth;
        private readonly PlayerAliasKey _playerInFocus;
        private List<Note> _notes;


        public IEnumerable<NoteManualView> NoteViews => NoteItems.Items.OfType<NoteManualView>();


        /// <summary>
        /// This is a write-only trigger: setting it to true saves immediately, and false does
        /// nothing.
        /// </summary>
        public bool RequiresSave
        {
            set
            {
                if (value)
                    SaveNotes();
            }
        }

        /// <summary>
        /// Updated whenever a note box gains focus, and not cleared when focus leaves.
        /// </summary>
        public NoteManualView LastFocusedNoteView;

        public StatNotesListView(int filterId, StatisticsViewData data, Placeholders.ViewState context, double minNoteWidth, double maxInitialNoteWidth)
        {
            _filterId = filterId;
            _data = data;
            _context = context;
            _minNoteWidth = minNoteWidth;
            _maxInitialNoteWidth = maxInitialNoteWidth;
            _playerInFocus = data.PlayerAliasKey;

            InitializeComponent();

            // A snapshot taken at construction; later saves do not change this list.
            _notes = data.PlayerNotes.Notes.Where(h => h.FilterId == filterId).ToList();
            Loaded += OnLoaded;
            PreviewMouseDown += (sender, e) => { RequiresSave = true; };
            PreviewMouseUp += (sender, e) => { RequiresSave = true; };
        }

        private void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Each note is queued separately at Background priority, so notes are appended in list
            // order once higher-priority work is done.
            _notes.ForEach(note => DispatcherHelper.Invoke(() => { AddNote(note); }, DispatcherPriority.Background));
            this.FindParentWindow().Closing += OnClosing;
            Loaded -= OnLoaded;
        }


        void OnClosing(object sender, CancelEventArgs e)
        {
        }

        public NoteManualView AddNote(Note note)
        {
            return InsertNote(note, NoteViews.Count());
        }

        public NoteManualView InsertNote(Note note, int index)
        {
            var nm = new NoteManualView(note, _playerInFocus, _minNoteWidth, _maxInitialNoteWidth).AlignTopLeft();
            nm.noteBox.IsEmptyChanged += OnTextBoxIsEmptyChanged;
            NoteItems.Items.Insert(index, nm);

            nm.noteBox.TextChanged += (o, args) => { RequiresSave = true; };
            nm.noteBox.GotFocus += (o, args) => LastFocusedNoteView = nm;

            // Examples: appending to two views gives the view at index 1 a separator. Inserting at
            // 0 before existing views has no previous view, so the new view takes the separator.
            var prevNote = NoteViews.ElementAtOrDefault(index - 1);
            if (prevNote != null)
            {
                prevNote.ShowSeparator = true;
            }
            else
            {
                if (NoteViews.ElementAtOrDefault(index + 1) != null)
                    nm.ShowSeparator = true;
            }

            // Minimum width is adjusted once, after the new view has loaded, and then the handler
            // is detached.
            nm.Loaded += OnNewNoteViewLoaded;

            nm.noteBox.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            return nm;
        }

        private void OnNewNoteViewLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            var newNoteView = (NoteManualView)sender;
            newNoteView.noteBox.AdjustMinWidthToHandViews();
            newNoteView.Loaded -= OnNewNoteViewLoaded;
        }

        private void OnTextBoxIsEmptyChanged(NoteBox noteBox)
        {
            // When every box has text, a blank note is inserted at index 0 so there is always
            // somewhere to type.
            if (NoteViews.All(h => !h.noteBox.IsEmpty))
                InsertNote(CreateEmptyNote(), 0);
        }

        /// <summary>
        /// The blank note carries this list's filter id, so it is saved and replaced together with
        /// the others.
        /// </summary>
        public Note CreateEmptyNote() => new() { FilterId =_filterId };

        public bool HasEmptyNoteBox() => NoteViews.Any(h => h.noteBox.IsEmpty);

        public void SaveNotes()
        {
            // Every stored note with this filter id is replaced by the notes from the non-empty
            // views. Notes for other filters are untouched, and empty boxes are dropped.
            var playerNotes = PlayerAliasNotesProvider.GetNotes(_playerInFocus);
            playerNotes.Notes.RemoveAll(h => h.FilterId == _filterId);
            playerNotes.Notes.AddRange(GetNotes());
            PlayerAliasNotesProvider.SaveNotes(playerNotes);

            // Published after the store is updated, so subscribers read the saved notes.
            Workflow.EventAggregator.GetEvent<NotesOnStatSaved>().Publish(new NotesSavedEventArgs { Player = _playerInFocus, PlayerNotes = playerNotes, FilterId = _filterId });
        }

        public IEnumerable<Note> GetNotes()
        {
            return NoteViews.Where(h => !h.noteBox.IsEmpty).Select(h => h.GetNote());
        }

        public NoteManualView GetNoteViewWithCaret()
        {
            // Returns null when no note box has focus.
            return NoteViews.FirstOrDefault(h => h.noteBox.IsFocused);
        }
    }
}
