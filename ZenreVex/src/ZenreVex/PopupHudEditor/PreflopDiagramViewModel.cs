/*
 * View model for a preflop diagram's options. It tracks the size both as an id and as an edge
 * length, on top of the inherited filter. SetModel derives the edge from the stored size id,
 * GetModel writes the id back, and the increment and decrement commands step through
 * PreflopDiagramAllowedSizes. Each size change also records the id in ConfigPreflopDiagram as the
 * last created diagram size.
 */
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Config;
using ZenreVex.DataView;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class PreflopDiagramViewModel : FilterContainerViewModel<PreflopDiagramOptions>
    {
        private readonly UndoRedoManager _undoRedoManager;

        public PreflopDiagramViewModel(PreflopDiagramOptions model, object parent, UndoRedoManager undoRedoManager) : base(model, undoRedoManager, parent)
        {
            _undoRedoManager = undoRedoManager;
            // Increment is enabled while Edge is below the largest allowed edge, and decrement
            // while Edge is above the smallest. Both bounds are read once, at construction.
            var biggestBase = PreflopDiagramAllowedSizes.Sizes.FirstWithMaxValue(h => h.Edge).Edge;
            var smallestBase = PreflopDiagramAllowedSizes.Sizes.Min(h => h.Edge);
            IncrementSizeCommand = new RelayCommand(IncrementSizeExecute, () => Edge < biggestBase);
            DecrementSizeCommand = new RelayCommand(DecrementSizeExecute, () => Edge > smallestBase);
        }

        public override PreflopDiagramOptions GetModel(PreflopDiagramOptions model)
        {
            model.SizeId = SizeId;
            
            return base.GetModel(model);
        }

        public override void SetModel(PreflopDiagramOptions model)
        {
            SizeId = model.SizeId;
            // Edge is not stored in the model; it is looked up from the size id.
            Edge = PreflopDiagramAllowedSizes.GetPreflopDiagramSize(model.SizeId).Edge;
            
            base.SetModel(model);
        }

        private int _sizeId;
        private double _edge;
        private ICommand _incrementSizeCommand;
        private ICommand _decrementSizeCommand;

        public int SizeId
        {
            get { return _sizeId; }
            set
            {
                _sizeId = value;
                RaisePropertyChanged("SizeId");
            }
        }

        public double Edge
        {
            get { return _edge; }
            set
            {
                _edge = value;
                RaisePropertyChanged("Edge");
            }
        }

        public ICommand IncrementSizeCommand
        {
            get { return _incrementSizeCommand; }
            set { _incrementSizeCommand = value; }
        }

        public ICommand DecrementSizeCommand
        {
            get { return _decrementSizeCommand; }
            set { _decrementSizeCommand = value; }
        }

        public void SetSize(PreflopDiagramSize size)
        {
            SizeId = size.Id;
            Edge = size.Edge;
            ConfigPreflopDiagram.Instance.LastCreatedDiagramSizeId = size.Id;
        }

        public void IncrementSizeExecute()
        {
            // Takes the first entry, in list order, with a larger edge. With edges 100, 150, 200
            // and Edge 150 it moves to 200; if no edge is larger, nothing changes.
            foreach (var size in PreflopDiagramAllowedSizes.Sizes)
            {
                if (size.Edge > Edge)
                {
                    SizeId = size.Id;
                    Edge = size.Edge;
                    ConfigPreflopDiagram.Instance.LastCreatedDiagramSizeId = size.Id;
                    return;
                }
            }
        }

        public void DecrementSizeExecute()
        {
            // Scans from the end for the first entry with a smaller edge. With edges 100, 150, 200
            // and Edge 150 it moves to 100; if no edge is smaller, nothing changes.
            for (int i = PreflopDiagramAllowedSizes.Sizes.Count - 1; i >= 0; i--)
            {
                var size = PreflopDiagramAllowedSizes.Sizes[i];
                if (size.Edge < Edge)
                {
                    SizeId = size.Id;
                    Edge = size.Edge;
                    ConfigPreflopDiagram.Instance.LastCreatedDiagramSizeId = size.Id;
                    return;
                }
            }
        }
    }
}
