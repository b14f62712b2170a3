/*
 * Declares content for a stats table cell: two settable RectViewModel bounds, a settable
 * ParentCell, and a SetParentCell method that takes a cell as well.
 */
using ZenreVex.Common;

namespace ZenreVex.PopupHudEditor
{
    public interface IResizableCellContent
    {
        RectViewModel ResizingContainerBounds { get; set; }
        StatsTableCellViewModel ParentCell { get; set; }
        RectViewModel HighlightingRectBounds { get; set; }

        void SetParentCell(StatsTableCellViewModel vell);
    }
}
