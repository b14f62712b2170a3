using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using HandModels;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The editor of one note: rich text that can hold hands (HandView in the text). It tells when
    /// it turns empty or non-empty and whether it was edited since its document was set.
    /// </summary>
    public class NoteBox : RichTextBox
    {
        private bool _isEmpty = true;
        private bool _isSettingDocument;

        public PlayerAliasKey PlayerInFocus { get; set; }

        /// <summary>
        /// Edited since the last SetDocument.
        /// </summary>
        public bool IsDirty { get; private set; }

        public bool IsEmpty => _isEmpty;

        public event Action<NoteBox> IsEmptyChanged;

        public NoteBox()
        {
            AcceptsReturn = true;
            TextChanged += OnTextChanged;
        }

        public void SetDocument(FlowDocument document)
        {
            _isSettingDocument = true;
            Document = document;
            _isSettingDocument = false;
            IsDirty = false;
            UpdateIsEmpty();
        }

        /// <summary>
        /// Puts the hand, seen by the player in focus, at the position (or at the end of the text).
        /// </summary>
        public void InsertHand(HandRecord hand, TextPointer position)
        {
            var nickname = new PlayerAliasKeyFocusedPlayerProvider(PlayerInFocus).GetFocusedPlayer(hand).Nickname;
            var container = new HandViewInlineUIContainer(new HandView(hand, nickname));
            var paragraph = position?.Paragraph ?? Document.Blocks.OfType<Paragraph>().LastOrDefault();
            if (paragraph == null)
            {
                paragraph = new Paragraph();
                Document.Blocks.Add(paragraph);
            }
            if (position?.Paragraph != null && position.Parent is Inline inline)
                paragraph.Inlines.InsertAfter(inline, container);
            else
                paragraph.Inlines.Add(container);
            AdjustMinWidthToHandViews();
        }

        public void SetCaretBeforeFirstBlock()
        {
            CaretPosition = Document.ContentStart;
            Focus();
        }

        /// <summary>
        /// Hands are not wrapped: the box is made at least as wide as its widest hand.
        /// </summary>
        public void AdjustMinWidthToHandViews()
        {
            var widest = Document.Blocks.OfType<Paragraph>()
                .SelectMany(p => p.Inlines.OfType<HandViewInlineUIContainer>())
                .Select(c => c.HandView.ActualWidth)
                .DefaultIfEmpty(0)
                .Max();
            var needed = widest + Padding.Left + Padding.Right + Document.PagePadding.Left + Document.PagePadding.Right + 2;
            if (widest > 0 && needed > MinWidth)
            {
                MinWidth = needed;
                Document.MinPageWidth = Math.Max(Document.MinPageWidth, widest + Document.PagePadding.Left + Document.PagePadding.Right);
            }
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (!_isSettingDocument)
                IsDirty = true;
            UpdateIsEmpty();
        }

        private void UpdateIsEmpty()
        {
            var isEmpty = Document == null
                || string.IsNullOrWhiteSpace(new TextRange(Document.ContentStart, Document.ContentEnd).Text)
                && !Document.Blocks.OfType<Paragraph>().Any(p => p.Inlines.OfType<InlineUIContainer>().Any());
            if (isEmpty != _isEmpty)
            {
                _isEmpty = isEmpty;
                IsEmptyChanged?.Invoke(this);
            }
        }
    }
}
