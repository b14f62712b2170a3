/*
 * Static helpers for notes. CreateNoteBoxData builds a flow document from optional text and an
 * optional hand, then converts it for the focused player. GetNotesToShow decides which general
 * notes belong to a given notes container. The two helpers share no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.DataModel;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public class NotesHelper
    {
        public static NoteBoxData CreateNoteBoxData(string text, HandModels.HandRecord hand, PlayerAliasKey playerInFocus)
        {
            var des = new System.Windows.Documents.FlowDocument();
            var par = new System.Windows.Documents.Paragraph();
            des.Blocks.Add(par);
            if (text != null)
                par.Inlines.Add(new System.Windows.Documents.Run(text));
            if (hand != null)
            {
                // The line break is added only when both text and a hand are present, so the hand
                // never starts on a blank line.
                if (text != null)
                    par.Inlines.Add(new System.Windows.Documents.LineBreak());
                // The hand view is centred on the nickname that the focused-player provider
                // resolves for this hand.
                par.Inlines.Add(new HandViewInlineUIContainer(new HandView(hand, new PlayerAliasKeyFocusedPlayerProvider(playerInFocus).GetFocusedPlayer(hand).Nickname, (FilterGroup)null)));
            }

            return new NoteDocumentConverter(playerInFocus).Convert(des);
        }

        /// <summary>
        /// This is a lazy iterator, so filtering runs only as the caller enumerates. Only notes
        /// with FilterId 0 are considered, which excludes the stat notes. A note whose group Id
        /// matches this container is always shown. A note that matches only by group name is
        /// considered only when tabs are off.
        /// </summary>
        public static IEnumerable<Note> GetNotesToShow(string noteGroupName, Guid noteGroupId, List<Note> notes, Placeholders.ViewState context)
        {
            var dependentNotesToShow = notes.Where(note => note.FilterId == 0);
            List<NotesContainer> notesContainers = null;

            foreach (var note in dependentNotesToShow)
            {
                if (note.NoteGroupId == noteGroupId)
                {
                    yield return note;
                }
                else if (note.NoteGroupName == noteGroupName && !context.ShowTabs)
                {
                    // The container list is built at most once per enumeration, and only when a
                    // name match needs it. It joins the popup profile's containers with the HUD
                    // profile's containers, if there is a HUD profile.
                    notesContainers ??= context.PopupProfile.Popup.GetAllNotesContainers().Union(context.HudProfile?.Popup.GetAllNotesContainers() ?? new List<NotesContainer>()).ToList();
                    // A note matched by name is shown only when no container has the note's group Id, so
                    // a note owned by another container is not shown twice.
                    if (notesContainers.All(h => h.Id != note.NoteGroupId))
                        yield return note;
                }
            }
        }
    }
}
