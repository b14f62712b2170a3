using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A logical element of a manually built view tree: it keeps its children and layout values and
    /// creates its WPF root view on demand; ManualTreeHelper builds and updates the visual tree from it.
    /// </summary>
    public abstract class FrameworkElementLogical
    {
        public List<FrameworkElementLogical> Children = new List<FrameworkElementLogical>();
        public FrameworkElementLogical Parent;
        public FrameworkElement RootView;
        public bool IsInitialized;
        public bool RequiresUpdate;
        public bool IsRemovedFromVisualTree;

        public Thickness Margin;
        public HorizontalAlignment HorizontalAlignment = HorizontalAlignment.Stretch;
        public VerticalAlignment VerticalAlignment = VerticalAlignment.Stretch;
        public int Column;
        public int Row;
        public int ColumnSpan = 1;
        public int RowSpan = 1;

        public FrameworkElementLogical FirstChild => Children.FirstOrDefault();

        public abstract FrameworkElement GetRootView();

        /// <summary>
        /// Called after the root view is built and before the children are added to it.
        /// </summary>
        public virtual void PopulateRootView(FrameworkElement rootView)
        {
        }

        /// <summary>
        /// Returns the view to show after an update; the same view unless a subclass replaces it.
        /// </summary>
        public virtual FrameworkElement UpdateRootView(FrameworkElement rootView)
        {
            return SetProperties(rootView);
        }

        public virtual void AddChild(FrameworkElement rootView, FrameworkElement child)
        {
            switch (rootView)
            {
                case Panel panel: panel.Children.Add(child); break;
                case Decorator decorator: decorator.Child = child; break;
                case ContentControl contentControl: contentControl.Content = child; break;
            }
        }

        public virtual void RemoveChild(FrameworkElement rootView, FrameworkElement child)
        {
            switch (rootView)
            {
                case Panel panel: panel.Children.Remove(child); break;
                case Decorator decorator when decorator.Child == child: decorator.Child = null; break;
                case ContentControl contentControl when contentControl.Content == child: contentControl.Content = null; break;
            }
        }

        public virtual IEnumerable<FrameworkElement> GetChildrenViews(FrameworkElement rootView)
        {
            switch (rootView)
            {
                case Panel panel: return panel.Children.OfType<FrameworkElement>();
                case Decorator decorator: return new[] { decorator.Child }.OfType<FrameworkElement>();
                case ContentControl contentControl: return new[] { contentControl.Content }.OfType<FrameworkElement>();
                default: return Enumerable.Empty<FrameworkElement>();
            }
        }

        /// <summary>
        /// Applies the logical layout values (margin, alignment, grid cell) to the view.
        /// </summary>
        public T SetProperties<T>(T view) where T : FrameworkElement
        {
            view.Margin = Margin;
            view.HorizontalAlignment = HorizontalAlignment;
            view.VerticalAlignment = VerticalAlignment;
            Grid.SetColumn(view, Column);
            Grid.SetRow(view, Row);
            Grid.SetColumnSpan(view, ColumnSpan);
            Grid.SetRowSpan(view, RowSpan);
            return view;
        }

        public void AddLogicalChild(FrameworkElementLogical child)
        {
            if (child == null)
                return;
            child.Parent = this;
            Children.Add(child);
            RequiresUpdate = true;
        }

        public void RemoveLogicalChild(FrameworkElementLogical child)
        {
            if (Children.Remove(child))
            {
                child.Parent = null;
                RequiresUpdate = true;
            }
        }

        public bool UpdateVisualTree() => ManualTreeHelper.UpdateVisualTree(this);

        public FrameworkElementLogical WithMargin(double left, double top, double right = 0, double bottom = 0)
        {
            Margin = new Thickness(left, top, right, bottom);
            return this;
        }

        public FrameworkElementLogical AlignTopLeft()
        {
            HorizontalAlignment = HorizontalAlignment.Left;
            VerticalAlignment = VerticalAlignment.Top;
            return this;
        }

        public FrameworkElementLogical AlignTopRight()
        {
            HorizontalAlignment = HorizontalAlignment.Right;
            VerticalAlignment = VerticalAlignment.Top;
            return this;
        }
    }
}
