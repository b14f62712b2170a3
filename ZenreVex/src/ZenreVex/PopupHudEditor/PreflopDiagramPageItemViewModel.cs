/*
 * Page item wrapper for a preflop diagram that keeps the diagram at one of the allowed sizes.
 */
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Model;
using PreflopDiagram = ZenreVex.Model.PreflopDiagramOptions;

namespace ZenreVex.PopupHudEditor
{
    public class PreflopDiagramPageItemViewModel : StatPageItemViewModel
    {
        private readonly PreflopDiagramViewModel _preflopDiagram;
        private readonly UndoRedoManager _undoRedoManager;

        public PreflopDiagramPageItemViewModel(StatPageItem model, PreflopDiagramViewModel preflopDiagram, UndoRedoManager undoRedoManager, object parent) : base(model, preflopDiagram, undoRedoManager, parent)
        {
            _preflopDiagram = preflopDiagram;
            _undoRedoManager = undoRedoManager;
            // Edge handles are switched off, so size changes come only through Shift and its
            // snapping.
            IsEdgeResizingAllowed = false;
        }

        public override void Shift(DeltaSize delta)
        {
            base.Shift(delta);
            // After the base shift, the width picks the nearest allowed size. The diagram is
            // updated only if that size differs from its current one.
            var nearestBase = PreflopDiagramAllowedSizes.GetNearestSize(Bounds.Width);

            if (nearestBase.Id != _preflopDiagram.SizeId)
            {
                _preflopDiagram.SetSize(nearestBase);
            }
        }
    }
}
