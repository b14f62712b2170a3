using System.Linq;
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// An element placed on a stat page of the editor (a stats table, a nested popup, a diagram,
    /// notes or hands): its content's view model and its bounds, which are moved and resized with
    /// undo. Bounds are relative to the content area of the page that holds the item.
    /// </summary>
    public class StatPageItemViewModel : ViewModelBase<StatPageItem>
    {
        /// <summary>
        /// The height (or, for tabs placed on the left, the width) of a nested popup's tab strip.
        /// </summary>
        public const double TabsStripSize = 24;

        private RectViewModel bounds;
        private bool isSelected;

        public StatPageItemViewModel(StatPageItem model, ViewModelBase content, UndoRedoManager undoRedoManager, object parent = null)
            : base(model, false, parent)
        {
            UndoRedoManager = undoRedoManager;
            Content = content;
            if (content != null)
            {
                content.Parent = this;
            }

            SetModel(model);
        }

        public UndoRedoManager UndoRedoManager { get; set; }

        public ViewModelBase Content { get; }

        public RectViewModel Bounds { get => bounds; private set { bounds = value; RaisePropertyChanged(); } }

        public bool IsSelected { get => isSelected; set { isSelected = value; RaisePropertyChanged(); } }

        /// <summary>
        /// Whether dragging an edge resizes the item freely.
        /// </summary>
        public bool IsEdgeResizingAllowed { get; protected set; } = true;

        public override void SetModel(StatPageItem model)
        {
            base.SetModel(model);
            Bounds = new RectViewModel(model.Bounds);
        }

        public override StatPageItem GetModel(StatPageItem model)
        {
            model.Bounds = Bounds.GetModel();
            model.Content = (ProtoObject)Content?.GetModelBase();
            return model;
        }

        public virtual bool CanShift(DeltaSize delta)
        {
            return (double.IsNaN(Bounds.Width) || Bounds.Width + delta.Width > 0)
                   && (double.IsNaN(Bounds.Height) || Bounds.Height + delta.Height > 0);
        }

        /// <summary>
        /// Moves by delta.X/Y and grows by delta.Width/Height (an auto size, NaN, stays), pushing
        /// the opposite shift to undo.
        /// </summary>
        public virtual void Shift(DeltaSize delta)
        {
            UndoRedoManager?.Push(new UndoRedoOperation<StatPageItemViewModel>(x => x.Shift(delta.GetMultiplied(-1))), this, nameof(Shift));

            Bounds.X = (Bounds.X + delta.X).Rounded(0);
            Bounds.Y = (Bounds.Y + delta.Y).Rounded(0);
            if (!double.IsNaN(Bounds.Width))
                Bounds.Width += delta.Width;
            if (!double.IsNaN(Bounds.Height))
                Bounds.Height += delta.Height;
        }

        public void SetBounds(Rect rect)
        {
            var old = Bounds.GetModel();
            UndoRedoManager?.Push(new UndoRedoOperation<StatPageItemViewModel>(x => x.SetBounds(old)), this, nameof(SetBounds));
            Bounds.SetModel(rect);
        }

        /// <summary>
        /// The space between the item's bounds and the content area of its nested popup: the tab
        /// strip, on the side the popup places its tabs.
        /// </summary>
        public Thickness GetGapBetweenContent()
        {
            if (!(Content is PopupViewModel popup))
                return new Thickness(0);

            switch (popup.Model.TabsPlacement)
            {
                case PopupTabsPlacement.LeftTop:
                    return new Thickness(TabsStripSize, 0, 0, 0);
                case PopupTabsPlacement.BottomLeft:
                    return new Thickness(0, 0, 0, TabsStripSize);
                default:
                    return new Thickness(0, TabsStripSize, 0, 0);
            }
        }

        /// <summary>
        /// The bounds in the coordinates of the root page: shifted by every enclosing item and the
        /// gap to its content.
        /// </summary>
        public Rect GetBoundsRelativeToRoot()
        {
            var rect = Bounds.GetModel();
            foreach (var parentItem in this.GetAllParents().OfType<StatPageItemViewModel>())
            {
                var gap = parentItem.GetGapBetweenContent();
                rect.Offset(parentItem.Bounds.X + gap.Left, parentItem.Bounds.Y + gap.Top);
            }

            return rect;
        }

        /// <summary>
        /// The part of GetBoundsRelativeToRoot that the content areas of the enclosing items leave
        /// visible (empty when nothing is).
        /// </summary>
        public Rect GetVisibleBoundsRelativeToRoot()
        {
            var rect = GetBoundsRelativeToRoot();
            foreach (var parentItem in this.GetAllParents().OfType<StatPageItemViewModel>())
            {
                var gap = parentItem.GetGapBetweenContent();
                var parentRect = parentItem.GetBoundsRelativeToRoot();
                var contentArea = new Rect(parentRect.X + gap.Left, parentRect.Y + gap.Top,
                    System.Math.Max(0, parentRect.Width - gap.Left - gap.Right), System.Math.Max(0, parentRect.Height - gap.Top - gap.Bottom));
                rect.Intersect(contentArea);
                if (rect.IsEmpty)
                    return Rect.Empty;
            }

            return rect;
        }
    }
}
