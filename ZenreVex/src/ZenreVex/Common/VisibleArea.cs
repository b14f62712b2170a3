/*
 * Tracks the centre of a ScrollViewer's visible area in content coordinates as the attached
 * CenterPoint. It is updated on every ScrollChanged once IsTrackingEnabled turns true.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    public class VisibleArea
    {
        public static readonly DependencyProperty IsTrackingEnabledProperty =
           DependencyProperty.RegisterAttached("IsTrackingEnabled", typeof(bool), typeof(VisibleArea), new PropertyMetadata(false, OnIsTrackingEnabledChanged));

        /// <summary>
        /// Stays at (0,0) until the first ScrollChanged after tracking is turned on.
        /// </summary>
        public static readonly DependencyProperty CenterPointProperty =
            DependencyProperty.RegisterAttached("CenterPoint", typeof(Point), typeof(VisibleArea), new PropertyMetadata(default(Point)));

        private static void OnIsTrackingEnabledChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Targets that are not a ScrollViewer, and changes to false, are ignored.
            if ((bool) e.NewValue && sender is ScrollViewer)
            {
                var scrViewer = sender as ScrollViewer;
                scrViewer.ScrollChanged += delegate(object o, ScrollChangedEventArgs args)
                {
                    // The offset plus half the viewport size gives the centre. For example,
                    // HorizontalOffset 100 with ViewportWidth 400 gives X 300, and VerticalOffset
                    // 50 with ViewportHeight 200 gives Y 150.
                    SetCenterPoint(sender, new Point(scrViewer.HorizontalOffset + scrViewer.ViewportWidth / 2, scrViewer.VerticalOffset + scrViewer.ViewportHeight / 2));     
                };
            }
        }

        public static bool GetIsTrackingEnabled(DependencyObject obj)
        {
            return (bool) obj.GetValue(IsTrackingEnabledProperty);
        }

        public static void SetIsTrackingEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsTrackingEnabledProperty, value);
        }

        public static Point GetCenterPoint(DependencyObject obj)
        {
            return (Point) obj.GetValue(CenterPointProperty);
        }

        public static void SetCenterPoint(DependencyObject obj, Point value)
        {
            obj.SetValue(CenterPointProperty, value);
        }
    }
}
