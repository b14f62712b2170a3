using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace ZenreVex.Common
{
    /// <summary>
    /// The preview that follows the cursor while dragging: the dragged data shown with a template,
    /// semi-transparent, on the adorner layer of the window.
    /// </summary>
    public class DraggedAdorner : Adorner
    {
        private readonly ContentPresenter contentPresenter;
        private readonly AdornerLayer adornerLayer;
        private double left;
        private double top;

        public DraggedAdorner(object dragDropData, DataTemplate dragDropTemplate, UIElement adornedElement, AdornerLayer adornerLayer)
            : base(adornedElement)
        {
            this.adornerLayer = adornerLayer;
            IsHitTestVisible = false;
            contentPresenter = new ContentPresenter { Content = dragDropData, ContentTemplate = dragDropTemplate, Opacity = 0.7 };
            adornerLayer?.Add(this);
        }

        public void SetPosition(double left, double top)
        {
            this.left = left;
            this.top = top;
            adornerLayer?.Update(AdornedElement);
        }

        public void Detach()
        {
            adornerLayer?.Remove(this);
        }

        protected override Size MeasureOverride(Size constraint)
        {
            contentPresenter.Measure(constraint);
            return contentPresenter.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            contentPresenter.Arrange(new Rect(finalSize));
            return finalSize;
        }

        protected override Visual GetVisualChild(int index) => contentPresenter;

        protected override int VisualChildrenCount => 1;

        /// <summary>
        /// Places the preview at the position given last.
        /// </summary>
        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {
            var result = new GeneralTransformGroup();
            result.Children.Add(base.GetDesiredTransform(transform));
            result.Children.Add(new TranslateTransform(left, top));
            return result;
        }
    }
}
