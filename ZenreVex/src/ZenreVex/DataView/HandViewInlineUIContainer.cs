using System.Windows.Documents;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Puts a HandView into a flow document (notes) and keeps it at hand for saving the note.
    /// </summary>
    public class HandViewInlineUIContainer : InlineUIContainer
    {
        public HandViewInlineUIContainer(HandView handView) : base(handView)
        {
            HandView = handView;
        }

        public HandView HandView { get; }
    }
}
