/*
 * View model for a postflop diagram inside a stats table cell: it mirrors the diagram model's
 * display settings, lets the user resize the diagram within its parent cell by dragging, and takes
 * a filter dropped on it either directly or from another cell. A drag runs OnDragStarted, then
 * repeated OnDragDelta, then OnDragCompleted, and these steps share ResizingContainerBounds and
 * ContainerMargin and notify a ResizableCellContentController at each stage. Changing the filter
 * or the parent cell first pushes an undo step that restores the old value, then applies the new
 * one.
 */
using System;
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class PostflopDiagramCellContentViewModel : ViewModelBase<PostflopDiagramCellContent>, IDragObserverViewModel, IResizableCellContent, IFilterContainer,
        IDropReceiver<Filter>, IDropReceiver<StatsTableCellViewModel>
    {
        private readonly UndoRedoManager undoRedoManager;

        private StatsTableCellViewModel parentCell;

        public StatsTableCellViewModel ParentCell {
            get { return this.parentCell; }
            set { this.parentCell = value; }
        }

        private readonly IDragObserver controller;
        private int filterId;
        private Thickness containerMargin;
        private RectViewModel resizingContainerBounds;
        private RectViewModel highlightingRectBounds;
        private bool isVertical;
        private bool showPercents;
        private bool showHandsCount;
        private bool showWeakHandsPercent;
        private bool indicatorsHasEqualSizes;
        private bool divideValuesByWtsd;
        private string filterName;

        public PostflopDiagramCellContentViewModel(PostflopDiagramCellContent model, StatsTableCellViewModel parentCell, UndoRedoManager undoRedoManager, bool setModel = true) :
            base(model, setModel, parentCell)
        {
            this.undoRedoManager = undoRedoManager;
            this.ParentCell = parentCell;
            this.controller = new ResizableCellContentController(this);

            // The parent cell gets zero padding; a null parent is allowed here, but the drag and
            // drop handlers below dereference ParentCell.
            if (ParentCell != null)
                ParentCell.Padding = new Thickness();
        }

        /// <summary>
        /// Order matters for the two exclusive flags: if the model has both ShowPercents and
        /// ShowHandsCount true, ShowPercents is set, then ShowHandsCount=true switches it off, so
        /// only ShowHandsCount survives. Setting FilterId also fills FilterName.
        /// </summary>
        public override void SetModel(PostflopDiagramCellContent model)
        {
            this.FilterId = model.FilterId;
            this.IsVertical = model.IsVertical;
            this.ShowPercents = model.ShowPercents;
            this.ShowHandsCount = model.ShowHandsCount;
            this.ShowWeakHandsPercent = model.ShowWeakHandsPercent;
            this.IndicatorsHasEqualSizes = model.IndicatorsHasEqualSizes;
            this.DivideValuesByWtsd = model.DivideValuesByWtsd;
        }

        /// <summary>
        /// Only the display settings are written back; FilterName and the drag-time layout values
        /// are not stored in the model.
        /// </summary>
        public override PostflopDiagramCellContent GetModel(PostflopDiagramCellContent model)
        {
            model.FilterId = this.FilterId;
            model.IsVertical = this.IsVertical;
            model.ShowPercents = this.ShowPercents;
            model.ShowHandsCount = this.ShowHandsCount;
            model.ShowWeakHandsPercent = this.ShowWeakHandsPercent;
            model.IndicatorsHasEqualSizes = this.IndicatorsHasEqualSizes;
            model.DivideValuesByWtsd = this.DivideValuesByWtsd;

            return model;
        }

        public int FilterId {
            get { return this.filterId; }
            set {
                this.filterId = value;
                // The name is resolved from the id on every change, and becomes null when the
                // lookup yields nothing.
                this.FilterName = value.FindEntity<Filter>()?.Name;

                this.RaisePropertyChanged("FilterId");
            }
        }

        /// <summary>
        /// Set only by the drag handlers below; not part of SetModel or GetModel.
        /// </summary>
        [CompareIgnore]
        public Thickness ContainerMargin {
            get { return this.containerMargin; }
            set {
                this.containerMargin = value;
                this.RaisePropertyChanged("ContainerMargin");
            }
        }

        [CompareIgnore]
        public RectViewModel ResizingContainerBounds {
            get { return this.resizingContainerBounds; }
            set {
                this.resizingContainerBounds = value;
                this.RaisePropertyChanged("ResizingContainerBounds");
            }
        }

        [CompareIgnore]
        public RectViewModel HighlightingRectBounds {
            get { return this.highlightingRectBounds; }
            set {
                this.highlightingRectBounds = value;
                this.RaisePropertyChanged("HighlightingRectBounds");
            }
        }

        public void SetParentCell(StatsTableCellViewModel cell)
        {
            var old = this.ParentCell;
            // The undo action goes back through SetParentCell with the previous cell, so undoing
            // uses this same path.
            this.undoRedoManager.Push(t => t.SetParentCell(old), this, "");

            this.ParentCell = cell;
        }

        public bool IsVertical {
            get { return this.isVertical; }
            set {
                this.isVertical = value;
                this.RaisePropertyChanged("IsVertical");
            }
        }

        public bool ShowPercents {
            get { return this.showPercents; }
            set {
                this.showPercents = value;
                // Turning one of ShowPercents and ShowHandsCount on turns the other off, while
                // turning one off leaves the other alone; the false assignment does not recurse
                // back, so the two setters cannot loop.
                if (value)
                    ShowHandsCount = false;

                this.RaisePropertyChanged("ShowPercents");
            }
        }

        public bool ShowHandsCount {
            get { return this.showHandsCount; }
            set {
                this.showHandsCount = value;
                if (value)
                    ShowPercents = false;

                this.RaisePropertyChanged("ShowHandsCount");
            }
        }

        public bool ShowWeakHandsPercent {
            get { return this.showWeakHandsPercent; }
            set {
                this.showWeakHandsPercent = value;
                this.RaisePropertyChanged("ShowWeakHandsPercent");
            }
        }

        public bool IndicatorsHasEqualSizes {
            get { return this.indicatorsHasEqualSizes; }
            set {
                this.indicatorsHasEqualSizes = value;
                this.RaisePropertyChanged("IndicatorsHasEqualSizes");
            }
        }

        public bool DivideValuesByWtsd {
            get { return this.divideValuesByWtsd; }
            set {
                this.divideValuesByWtsd = value;
                this.RaisePropertyChanged("DivideValuesByWtsd");
            }
        }

        public string FilterName {
            get { return this.filterName; }
            set {
                this.filterName = value;
                this.RaisePropertyChanged("FilterName");
            }
        }

        public void OnDragStarted(double actualWidth, double actualHeight)
        {
            // The resize rectangle starts at the content's full current size at origin 0,0, with
            // no margin.
            this.controller.OnDragStarted();

            this.ContainerMargin = new Thickness();
            this.ResizingContainerBounds = new RectViewModel(new Rect(0, 0, actualWidth, actualHeight));
        }

        public void OnDragCompleted()
        {
            // The controller's changes and the layout resets are grouped as one undo step; the
            // highlight rectangle is cleared to an empty Rect.
            using(new UndoTransaction(this.undoRedoManager, "PostlopDiagram.OnDragCompleted")) {
                this.controller.OnDragCompleted();

                this.ContainerMargin = new Thickness();
                this.HighlightingRectBounds = new RectViewModel(new Rect());
            }
        }

        public void OnDragDelta(double shiftX, double shiftY, HorizontalAlignment thumbHorizontalAlignment, VerticalAlignment thumbVerticalAlightment)
        {
            // Stretch-aligned thumbs are ignored; only corner and edge thumbs resize.
            if(thumbHorizontalAlignment == HorizontalAlignment.Stretch || thumbVerticalAlightment == VerticalAlignment.Stretch)
                return;

            var deltaSize = ResizingHelper.GetShiftDeltaSize(shiftX, shiftY, thumbHorizontalAlignment, thumbVerticalAlightment);

            var min = ParentCell.GetMinResizingContainerBounds();
            var max = ParentCell.GetMaxResizingContainerBounds();

            // Width and height are first kept at zero or above. Example: width 50 with a delta of
            // -70 gives 0, which the next clamp raises to min.Width.
            var rect = new Rect(
                this.ResizingContainerBounds.X + deltaSize.X,
                this.ResizingContainerBounds.Y + deltaSize.Y,
                Math.Max(0, this.ResizingContainerBounds.Width + deltaSize.Width),
                Math.Max(0, this.ResizingContainerBounds.Height + deltaSize.Height));
            // Each value is pushed into the parent cell's min..max range as Min(max, Max(min, v));
            // if min exceeds max, max wins.
            this.ResizingContainerBounds = new RectViewModel(
                new Rect(
                    Math.Min(max.X, Math.Max(min.X, rect.X)),
                    Math.Min(max.Y, Math.Max(min.Y, rect.Y)),
                    Math.Min(max.Width, Math.Max(min.Width, rect.Width)),
                    Math.Min(max.Height, Math.Max(min.Height, rect.Height))));

            // The margin turns the rectangle into insets from the cell's edges: right = cell width
            // - X - Width. Example: cell 200 wide, X 20, width 150 gives left 20 and right 30.
            this.ContainerMargin = new Thickness(
                this.ResizingContainerBounds.X,
                this.ResizingContainerBounds.Y,
                -this.ResizingContainerBounds.X - this.ResizingContainerBounds.Width + this.ParentCell.ActualWidth,
                -this.ResizingContainerBounds.Y - this.ResizingContainerBounds.Height + this.ParentCell.ActualHeight);

            // The controller is notified only after the new bounds and margin are set.
            this.controller.OnDragDelta();
        }

        public void SetFilter(Filter filter)
        {
            var old = this.FilterId;
            // The undo action restores the old filter by looking up its id again.
            this.undoRedoManager.Push(t => t.SetFilter(old.FindEntity<Filter>()), this, "PostflopDiagram.SetFilter");

            // A null filter gives id 0 and a null name; FilterName is set twice, first through the
            // FilterId setter's lookup and then from the filter object.
            this.FilterId = filter?.Id ?? 0;
            this.FilterName = filter?.Name;
        }

        /// <summary>
        /// Any dragged filter is accepted; all cells in the parent table lose their highlight
        /// first.
        /// </summary>
        public bool OnDragOver(Filter obj)
        {
            this.ParentCell.ParentTable.UnhighlightAllCells();
            return true;
        }

        public void Receive(Filter filter)
        {
            this.SetFilter(filter);
        }

        public bool OnDragOver(StatsTableCellViewModel cell)
        {
            this.ParentCell.ParentTable.UnhighlightAllCells();
            // A dragged cell is accepted only if its content is a container of filters.
            return cell.Content is IMultiEntityContainer<Filter>;
        }

        public void Receive(StatsTableCellViewModel cell)
        {
            // The filter is taken from the dropped cell's filter id, resolved to an entity, and
            // passes through SetFilter, so it can be undone.
            this.SetFilter(cell.GetFilterId().FindEntity<Filter>());
        }
    }
}
