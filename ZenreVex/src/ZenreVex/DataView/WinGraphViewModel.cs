using System.Linq;
using Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The data a WinGraphView draws, and the point under the mouse.
    /// </summary>
    public class WinGraphViewModel : ObservableObject
    {
        private WinGraphPoint? _highlightedPoint;

        public WinGraphViewModel(WinGraphViewData viewData, WinGraphOptions options)
        {
            ViewData = viewData;
            Options = options;
        }

        public WinGraphViewData ViewData { get; }
        public WinGraphOptions Options { get; }

        public WinGraphPoint? HighlightedPoint
        {
            get => _highlightedPoint;
            set { _highlightedPoint = value; RaisePropertyChanged(nameof(HighlightedPoint)); }
        }

        /// <summary>positionX is a fraction of the graph width.</summary>
        public void OnMouseMove(double positionX)
        {
            var points = ViewData.WinGraphPoints;
            HighlightedPoint = points.Count == 0 ? (WinGraphPoint?)null : points.OrderBy(p => System.Math.Abs(p.X - positionX)).First();
        }

        public void OnMouseLeave()
        {
            HighlightedPoint = null;
        }
    }
}
