/*
 * Shows a titled group of notes for one player as a vertical list. On its first load it adds views
 * for the initial notes through DispatcherHelper at Background priority, puts an empty note at the
 * top for new input, and registers with the save helper of its window. It keeps a spare empty note
 * by adding one at index 0 whenever no box is empty. It also takes quick notes for its group from
 * the event aggregator. RequiresSave and GetNotes look only at non-empty views and compare them
 * with the original list.
 */
using ZenreVex.DataModel;
using ZenreVex.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;
using System.Windows.Threading;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Логика взаимодействия для NotesContainerManualView.xaml
    /// </summary>
    public partial class NotesContainerManualView : UserControl
    {
        readonly double minNoteWidth;
        readonly double maxNoteWidth;
        /// <summary>
        /// The constructor replaces this with the caller's list reference. That list is the
        /// baseline for RequiresSave and is what GetNotes returns before loading finishes.
        /// </summary>
        public List<DataModel.Note> InitialNotes = new List<DataModel.Note>();

        string noteGroupTitle;
        public string NoteGroupTitle
        {
            get { return noteGroupTitle; }
            set { noteGroupTitle = value; }
        }
        Guid noteGroupId;
        public Guid NoteGroupId
        {
            get { return noteGroupId; }
            set { noteGroupId = value; }
        }
        PlayerAliasKey player;
        public PlayerAliasKey Player
        {
            get { return player; }
            set { player = value; }
        }
        /// <summary>
        /// Set through the dispatcher helper in OnLoaded. Until then GetNotes returns InitialNotes
        /// rather than reading the views.
        /// </summary>
        public bool IsLoaded;
        public NotesContainerManualView(string noteGroupTitle, Guid noteGroupId, List<DataModel.Note> notes, PlayerAliasKey player, double minNoteWidth, double maxNoteWidth = double.PositiveInfinity)
        {
            this.minNoteWidth = minNoteWidth;
            this.maxNoteWidth = maxNoteWidth;
            InitialNotes = notes;
            NoteGroupTitle = noteGroupTitle;
            NoteGroupId = noteGroupId;
            Player = player;

            InitializeComponent();
            titleText.Text = noteGroupTitle;

            background.Background = ConfigNotes.I.Background.ToBrush();

            Loaded += OnLoaded;

            menuHost.Content = new QuickNoteMenu(new NoteGroup() { Title = noteGroupTitle, Id = noteGroupId }, player);
            global::Common.Workflow.EventAggregator.GetEvent<QuickNoteAdded>().Subscribe(OnQuickNoteAdded);
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unhooked at once, so a later Loaded event, for example after re-parenting, does not
            // add the notes or the empty note a second time.
            Loaded -= OnLoaded;
            InitialNotes.ForEach(note =>
            {
                // Each initial note is added at the end of the list, in list order, through
                // DispatcherHelper at Background priority.
                DispatcherHelper.Invoke(() => AddAtTheEnd(note), DispatcherPriority.Background);
            });

            DispatcherHelper.Invoke(() => IsLoaded = true, DispatcherPriority.Background);

            // The empty note for new input goes at index 0, above the existing notes.
            AddAtIndex(CreateNewNote(), 0);

            var window = this.FindParentLogical<Window>();
            // The window's helper collects this container, presumably so its notes can be checked
            // with RequiresSave and saved through GetNotes.
            SaveNotesInWindowHelper.GetInstance(window).AddNotesContainer(this);
        }

        public IEnumerable<NoteManualView> NoteViews
        {
            get { return itemsHost.Items.OfType<NoteManualView>(); }
        }

        NoteManualView AddAtTheEnd(DataModel.Note note)
        {
            return AddAtIndex(note, itemsHost.Items.Count);
        }

        /// <summary>
        /// An empty top box is the placeholder for new input, so the incoming note goes under it at
        /// index 1. Otherwise it goes at index 0.
        /// </summary>
        NoteManualView AddAsFirst(DataModel.Note note)
        {
            var firstNoteView = NoteViews.FirstOrDefault();
            if (firstNoteView == null || !firstNoteView.noteBox.IsEmpty)
            {
                return AddAtIndex(note, 0);
            }
            
            return AddAtIndex(note, 1);
        }

        /// <summary>
        /// After the insert, the view directly above the new one shows its separator. If there is
        /// none (index 0, where ElementAtOrDefault(-1) gives null) but a view exists below, the new
        /// view shows its own. Example: inserting at 0 into [A] shows the new view's separator,
        /// while inserting at 1 shows A's.
        /// </summary>
        NoteManualView AddAtIndex(DataModel.Note note, int index)
        {
            var noteView = new NoteManualView(note, Player, minNoteWidth, maxNoteWidth);
            noteView.noteBox.IsEmptyChanged += OnIsEmptyChanged;

            itemsHost.Items.Insert(index, noteView);
            var noteViewBefore = NoteViews.ElementAtOrDefault(index - 1);

            if (noteViewBefore != null)
            {
                noteViewBefore.ShowSeparator = true;
            }
            else if (NoteViews.ElementAtOrDefault(index + 1) != null)
            {
                noteView.ShowSeparator = true;
            }
            noteView.Loaded += OnNoteViewLoaded;
            return noteView;
        }

        void OnNoteViewLoaded(object sender, RoutedEventArgs e)
        {
            var noteView = (NoteManualView)sender;
            // The min width is adjusted once, after the view is loaded, and then the handler is
            // removed.
            noteView.noteBox.AdjustMinWidthToHandViews();
            noteView.Loaded -= OnNoteViewLoaded;
        }

        DataModel.Note CreateNewNote()
        {
            return new DataModel.Note() { NoteGroupId = NoteGroupId, NoteGroupName = NoteGroupTitle };
        }

        /// <summary>
        /// Returns true when the number of non-empty views differs from InitialNotes, when any box
        /// is dirty, or when a note's position among the non-empty views differs from its index in
        /// InitialNotes. Example: initial [A, B] shown as [B, A] gives B position 0 against index
        /// 1, so the result is true.
        /// </summary>
        public bool RequiresSave()
        {
            var noteViews = NoteViews.Where(noteView => !noteView.noteBox.IsEmpty).ToList();
            if (noteViews.Count != InitialNotes.Count)
            {
                return true;
            }
            
            foreach (var noteView in noteViews)
            {
                if (noteView.noteBox.IsDirty)
                {
                    return true;
                }

                var indexOfNoteView = noteViews.IndexOf(noteView);
                var indexOfOldNote = InitialNotes.IndexOf(noteView.Note);
                if (indexOfNoteView != indexOfOldNote)
                {
                    return true;
                }
            }
            return false;
        }

        public IEnumerable<DataModel.Note> GetNotes()
        {
            if (!IsLoaded)
                return InitialNotes;
            // This is a lazy query, so each enumeration calls GetNote again and rewrites every
            // note's NoteBoxData from its box.
            return NoteViews.Where(noteView => !noteView.noteBox.IsEmpty).Select(noteView => noteView.GetNote());
        }

        /// <summary>
        /// Runs whenever a box's emptiness changes. Once typing fills the last empty box, no box is
        /// empty, so a fresh empty note appears at the top.
        /// </summary>
        void OnIsEmptyChanged(NoteBox noteBox)
        {
            if (NoteViews.All(noteView => !noteView.noteBox.IsEmpty))
            {
                AddAtIndex(CreateNewNote(), 0);
            }
        }

        void OnQuickNoteAdded(QuickNoteAddedEventArgs args)
        {
            // Quick notes for other groups are ignored, because every container receives the same
            // event.
            if (NoteGroupId == args.NoteGroupId)
            {
                AddAsFirst(args.Note);
            }
        }
    }
}
