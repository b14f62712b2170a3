/*
 * Decides whether a rich-text FlowDocument holds anything besides whitespace.
 */
using System.Linq;
using System.Windows.Documents;

namespace ZenreVex.Common
{
    public static class FlowDocumentExtensions
    {
        /// <summary>
        /// Returns false at the first paragraph holding an embedded UI element or a direct Run with
        /// visible text. Other block kinds, and runs nested inside spans, are not inspected.
        /// </summary>
        public static bool IsEmpty(this FlowDocument doc, int maxSymbolsToBeEmpty = 2)
        {
            foreach (var paragraph in doc.Blocks.OfType<Paragraph>())
            {
                if (paragraph.Inlines.OfType<InlineUIContainer>().Any())
                {
                    return false;
                }

                if (paragraph.Inlines.OfType<Run>().Any(r => !string.IsNullOrWhiteSpace(r.Text)))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
