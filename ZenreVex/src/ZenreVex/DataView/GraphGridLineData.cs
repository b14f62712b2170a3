/*
 * One GraphGrid line: fractional position, optional label, and flags choosing its pen and label
 * brush.
 */
namespace ZenreVex.DataView
{
    public class GraphGridLineData
    {
        public double Offset;
        public string Title;
        public bool IsHighlightedAxe;
        public bool IsMainAxe;
        public bool IsTitleHighlighed;
    }
}
