/*
 * Converts between stored note data and a WPF FlowDocument in both directions. Loading prefers a
 * serialized document dump; if there is none, it parses the stored XAML and re-inserts each noted
 * hand as an embedded hand view at its saved character offset. Saving builds a new NoteBoxData
 * that carries only a dump of the document. The player key given to the constructor decides which
 * player's nickname each inserted hand view shows.
 */
using ZenreVex.DataModel;
using ZenreVex.Model;
using System;
using System.Linq;
using System.Windows.Documents;
using System.Windows.Markup;
using Common;
using HandModels;

namespace ZenreVex.DataView
{
    public class NoteDocumentConverter : IConverter<NoteBoxData, FlowDocument>, IConverter<FlowDocument, NoteBoxData>
    {
        readonly PlayerAliasKey playerInFocus;
        public NoteDocumentConverter(PlayerAliasKey playerInFocus)
        {
            this.playerInFocus = playerInFocus;
        }

        /// <summary>
        /// A null input gives an empty document. A non-null dump takes priority, and DocumentsXaml
        /// and NotedHands are then not read at all.
        /// </summary>
        public FlowDocument Convert(NoteBoxData data)
        {
            if(data == null)
            {
                return new FlowDocument();
            }

            if (data.FlowDocumentDump != null)
            {
                return data.FlowDocumentDump.ToDocument();
            }

            var doc = data.DocumentsXaml == null ? new FlowDocument() : (FlowDocument)XamlReader.Parse(data.DocumentsXaml);
            foreach (var notedHand in data.NotedHands)
            {
                // Hands whose text HandRecord.Create turns into null are skipped without error.
                var handHistory = HandRecord.Create(new System.Text.StringBuilder(notedHand.HandText));
                if (handHistory != null)
                {
                    InsertHandView(doc, notedHand.OffsetIndex, handHistory);
                }
            }
            return doc;
        }

        public NoteBoxData Convert(FlowDocument doc)
        {
            if (doc == null)
                throw new ArgumentNullException("doc");
            // Only FlowDocumentDump is set, so data saved here is always loaded back through the
            // dump path in the first Convert.
            return new NoteBoxData()
            {
                FlowDocumentDump = FlowDocumentDump.FromDocument(doc),
            };
        }

        /// <summary>
        /// There are three cases. If the offset lands on an Inline inside a paragraph, a wrapped
        /// view goes right after that inline. If the offset is past the content or outside any
        /// paragraph, the view is appended to the first paragraph. Otherwise the bare HandView is
        /// appended to that paragraph's inlines.
        /// </summary>
        void InsertHandView(FlowDocument document, int offset, HandRecord hand)
        {
            // GetPositionAtOffset returns null when the offset runs beyond the document's content,
            // which sends the hand to the fallback branch.
            var position = document.ContentStart.GetPositionAtOffset(offset);
            if(position != null && position.Paragraph != null && position.Parent is Inline)
            {
                position.Paragraph.Inlines.InsertAfter(position.Parent as Inline, new HandViewInlineUIContainer(new HandView(hand, new PlayerAliasKeyFocusedPlayerProvider(playerInFocus).GetFocusedPlayer(hand).Nickname)));
            } 
            else if (position == null || position.Paragraph == null)
            {
                var view = new HandViewInlineUIContainer(new HandView(hand, new PlayerAliasKeyFocusedPlayerProvider(playerInFocus).GetFocusedPlayer(hand).Nickname));
                GetFirstParagraph(document).Inlines.Add(view);
            }
            else if (!(position.Parent is Inline))
            {
                position.Paragraph.Inlines.Add(new HandView(hand, new PlayerAliasKeyFocusedPlayerProvider(playerInFocus).GetFocusedPlayer(hand).Nickname));
            }
        }

        /// <summary>
        /// Returns the first top-level Paragraph, or appends an empty one to Blocks when none
        /// exists, so the caller always gets a paragraph that belongs to the document.
        /// </summary>
        Paragraph GetFirstParagraph(FlowDocument document)
        {
            var paragraph = document.Blocks.OfType<Paragraph>().FirstOrDefault();
            if (paragraph == null)
            {
                paragraph = new Paragraph();
                document.Blocks.Add(paragraph);
            }
            return paragraph;
        }
    }
}
