/*
 * Builds a note from optional text and an optional hand, puts it first among the player's notes,
 * saves them and publishes QuickNoteAdded with the note's group.
 */
using System;
using System.Windows.Documents;
using static Common.Workflow;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.DataView.Controls;
using ZenreVex.Model;
using HandModels;

namespace ZenreVex.Database
{
    public class QuickNotesService
    {
        public void AddQuickNote(PlayerAliasKey player, NoteGroup noteGroup, string text, HandRecord hand)
        {
            // The note is first composed as a one-paragraph FlowDocument, then converted to
            // NoteBoxData for this player.
            FlowDocument document = new FlowDocument();
            Paragraph paragraph = new Paragraph();
            document.Blocks.Add(paragraph);

            if (!string.IsNullOrWhiteSpace(text))
                paragraph.Inlines.Add(new Run(text));

            if (hand != null)
            {
                // The line break is added only when there is both text and a hand, so a note with
                // only a hand starts directly with the hand view.
                if (!string.IsNullOrWhiteSpace(text))
                    paragraph.Inlines.Add(new LineBreak());

                paragraph.Inlines.Add(new HandViewInlineUIContainer(new HandView(new HandViewProps
                {
                    Hand = hand,
                    Context = new HandViewContext()
                    {
                        IFocusedPlayerProvider = new PlayerAliasKeyFocusedPlayerProvider(player)
                    }
                })));
            }


            Note note = new Note()
            {
                DateWritten = DateTime.Now,
                NoteGroupId = noteGroup.Id,
                NoteGroupName = noteGroup.Title,
                NoteBoxData = new NoteDocumentConverter(player).Convert(document)
            };

            var notes = PlayerAliasNotesProvider.GetNotes(player);
            // Inserting at index 0 puts the newest note first.
            notes.Notes.Insert(0, note);
            PlayerAliasNotesProvider.SaveNotes(notes);
            EventAggregator.GetEvent<QuickNoteAdded>().Publish(new QuickNoteAddedEventArgs()
            {
                NoteGroupId = noteGroup.Id,
                Player = player,
                Note = note
            });
        }
    }
}
