/*
 * WPF grid that draws a preflop diagram for the size named by SizeId and rebuilds its contents
 * whenever that property changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Model;
using Rectangle = System.Windows.Shapes.Rectangle;

namespace ZenreVex.PopupHudEditor
{
    public class PreflopDiagramViewEditor : Grid
    {
        public PreflopDiagramViewEditor()
        {
            ReloadData();
        }
        /// <summary>
        /// Defaults to 6, and every change calls ReloadData through OnSizeChanged.
        /// </summary>
        public static readonly DependencyProperty SizeIdProperty = DependencyProperty.Register("SizeId", typeof(int), typeof(PreflopDiagramViewEditor), new PropertyMetadata(6, OnSizeChanged));

        public int SizeId
        {
            get { return (int)GetValue(SizeIdProperty); }
            set { SetValue(SizeIdProperty, value); }
        }

        public void ReloadData()
        {
            // Existing children are cleared first, so each reload draws from scratch instead of
            // stacking shapes.
            Children.Clear();

            var size = PreflopDiagramAllowedSizes.GetPreflopDiagramSize(SizeId);
            Background = PreflopDiagramBrushProvider.GetBackgroundBrush(SizeId);
            
            // The grid is square, with both sides set to the size's edge.
            Width = size.Edge;
            Height = size.Edge;
            var foregroundBrush = PreflopDiagramBrushProvider.GetForegroundBrush(SizeId);

            // The overlay rectangle is added only when the size has a foreground brush.
            if (foregroundBrush != null)
            {
                this.Add(new Rectangle { Fill = foregroundBrush }, 0, 0, 0d, 14, 14);
            }

            PreflopDiagramHelper.SetAdorners(this, size);
        }

        private static void OnSizeChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            (dependencyObject as PreflopDiagramViewEditor).ReloadData();
        }

        protected override void OnInitialized(System.EventArgs e)
        {
            base.OnInitialized(e);
            // Registers the grid as a drop target for the drag and drop controller.
            DragDropController.SetIsDropTarget(this, true);
        }
    }
}
