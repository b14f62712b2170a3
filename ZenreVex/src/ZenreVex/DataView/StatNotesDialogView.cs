/*
 * A templated control that shows a player's notes for one filter and lets the user add notes or
 * insert recent hands into them. The constructor applies the template from
 * StatNotesDialogTemplates and builds the notes list, which starts hidden when the filter has no
 * notes. OnApplyTemplate then wires the add button and the hands menu. Both are looked up by part
 * name, so they exist only after the template is applied. Adding a note or clicking a hand in the
 * menu reveals the list and marks it for saving.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.DataView.HandList;
using ZenreVex.Import;
using HandModels;
using MaterialBrataRo;
using Placeholders;
using HandRecord = HandModels.HandRecord;

namespace ZenreVex.DataView
{
    public class StatNotesDialogView : Control
    {
        public static readonly DependencyProperty StatNotesListProperty = DependencyProperty.Register(nameof(StatNotesList), typeof(StatNotesListView), typeof(StatNotesDialogView), new PropertyMetadata(null));

        private readonly StatisticsViewData Data;
        private readonly ViewState Context;

        public int FilterId { get; set; }

        /// <summary>
        /// Looked up on every access; it is null until the template with PART_AddNoteButton is
        /// applied, so use it only from OnApplyTemplate onward.
        /// </summary>
        private Button AddNoteButton => (Button)GetTemplateChild("PART_AddNoteButton");

        private HandsMenu HandsMenu => (HandsMenu)GetTemplateChild("PART_HandsMenu");

        public StatNotesListView StatNotesList
        {
            get => (StatNotesListView)GetValue(StatNotesListProperty);
            set => SetValue(StatNotesListProperty, value);
        }

        private const int MAX_HANDS_COUNT = 50;

        public StatNotesDialogView(int filterId, StatisticsViewData data, ViewState context)
        {
            Data = data;
            Context = context;
            FilterId = filterId;
            Template = (ControlTemplate)new StatNotesDialogTemplates()["StatNotesDialogTemplate"];

            // Counted only to decide whether the list starts collapsed; the list itself receives
            // filterId.
            List<Note> notesToShow = data.PlayerNotes.Notes
                .Where(n => n.FilterId == filterId)
                .ToList();

            StatNotesList = new StatNotesListView(filterId, data, context, 400, 600)
                .CollapsedIf(notesToShow.Count == 0)
                .AlignTopLeft();

            // Any mouse press inside the list pins its window through PinableWindowHelper, if that
            // window can be pinned.
            StatNotesList.PreviewMouseDown += (sender, e) =>
            {
                PinableWindowHelper.PinIfPinable(StatNotesList.FindParentWindow());
            };
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            AddNoteButton.Click += OnAddNoteClick;

            HandsMenu.Heroname = Data.Player.Nickname;

            // A delegate, so the menu reads up to MAX_HANDS_COUNT hands from the provider each
            // time it asks, not a fixed snapshot.
            HandsMenu.GetSourceHands = () => LastHands;

            // Checked once when the template is applied: with no recent hands, the menu stays
            // hidden for the life of this template.
            if (!HandsMenu.GetSourceHands().Any())
            {
                HandsMenu.Visibility = Visibility.Collapsed;
            }

            HandsMenu.HandViewAdded += OnHandViewAdded;
        }

        private void OnAddNoteClick(object sender, RoutedEventArgs e)
        {
            AddNoteButton.Visibility = Visibility.Collapsed;
            StatNotesList.Visibility = Visibility.Visible;
            // Inserts an empty note at index 0 and puts the caret at its start, ready for typing.
            StatNotesList.InsertNote(StatNotesList.CreateEmptyNote(), 0).noteBox.SetCaretBeforeFirstBlock();
            PinableWindowHelper.PinIfPinable(this.FindParentWindow());
        }

        IEnumerable<HandRecord> LastHands => Workflow.Get<ILastHandsProvider>().GetLastHands(Data.PlayerAliasKey, MAX_HANDS_COUNT);

        private void OnHandViewAdded(HandView handView)
        {
            handView.PreviewMouseLeftButtonUp += (sender, e) =>
            {
                // A clicked hand goes into the last focused note at its caret. With no such note,
                // a new empty note is created at the top, the hand is placed at its caret and the
                // caret then moves to the note's start.
                NoteManualView noteView = StatNotesList.LastFocusedNoteView;

                if (noteView == null)
                {
                    NoteManualView newNoteView = StatNotesList.InsertNote(StatNotesList.CreateEmptyNote(), 0);

                    newNoteView.noteBox.InsertHand(handView.Hand, newNoteView.noteBox.CaretPosition);
                    newNoteView.noteBox.SetCaretBeforeFirstBlock();
                }
                else
                {
                    noteView.noteBox.InsertHand(handView.Hand, noteView.noteBox.CaretPosition);
                }

                // Marks the list for saving, closes the menu and shows the list in case it started
                // collapsed with no notes.
                StatNotesList.RequiresSave = true;
                HandsMenu.CloseMenu();
                StatNotesList.Visibility = Visibility.Visible;
            };
        }
    }
}
