using System;
using System.Windows;
using System.Windows.Input;

namespace ZenreVex.Common
{
    /// <summary>
    /// Raises DragInitiated (bubbling) and PreviewDragInitiated (tunnelling) on an element once the
    /// mouse, pressed on it with the left button, has moved further than the system drag distance.
    /// </summary>
    public static class StartDragEvent
    {
        public static readonly RoutedEvent DragInitiatedEvent = EventManager.RegisterRoutedEvent(
            "DragInitiated", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(StartDragEvent));

        public static readonly RoutedEvent PreviewDragInitiatedEvent = EventManager.RegisterRoutedEvent(
            "PreviewDragInitiated", RoutingStrategy.Tunnel, typeof(RoutedEventHandler), typeof(StartDragEvent));

        public static readonly DependencyProperty EnabledProperty = DependencyProperty.RegisterAttached(
            "Enabled", typeof(bool), typeof(StartDragEvent), new PropertyMetadata(false, OnEnabledChanged));

        private static readonly DependencyProperty PressPointProperty = DependencyProperty.RegisterAttached(
            "PressPoint", typeof(Point?), typeof(StartDragEvent), new PropertyMetadata(null));

        public static bool GetEnabled(DependencyObject obj) => (bool)obj.GetValue(EnabledProperty);

        public static void SetEnabled(DependencyObject obj, bool value) => obj.SetValue(EnabledProperty, value);

        public static void AddDragInitiatedHandler(DependencyObject d, RoutedEventHandler handler)
        {
            (d as UIElement)?.AddHandler(DragInitiatedEvent, handler);
        }

        public static void AddPreviewDragInitiatedHandler(DependencyObject d, RoutedEventHandler handler)
        {
            (d as UIElement)?.AddHandler(PreviewDragInitiatedEvent, handler);
        }

        private static void OnEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is UIElement element) || !(bool)e.NewValue || (bool)e.OldValue)
                return;

            element.PreviewMouseLeftButtonDown += (sender, args) => element.SetValue(PressPointProperty, args.GetPosition(element));
            element.PreviewMouseLeftButtonUp += (sender, args) => element.SetValue(PressPointProperty, null);
            element.PreviewMouseMove += (sender, args) => OnMouseMove(element, args);
        }

        private static void OnMouseMove(UIElement element, MouseEventArgs args)
        {
            var pressPoint = (Point?)element.GetValue(PressPointProperty);
            if (pressPoint == null)
                return;

            if (args.LeftButton != MouseButtonState.Pressed)
            {
                element.SetValue(PressPointProperty, null);
                return;
            }

            var position = args.GetPosition(element);
            if (Math.Abs(position.X - pressPoint.Value.X) < SystemParameters.MinimumHorizontalDragDistance
                && Math.Abs(position.Y - pressPoint.Value.Y) < SystemParameters.MinimumVerticalDragDistance)
                return;

            element.SetValue(PressPointProperty, null);
            var preview = new RoutedEventArgs(PreviewDragInitiatedEvent, element);
            element.RaiseEvent(preview);
            if (!preview.Handled)
                element.RaiseEvent(new RoutedEventArgs(DragInitiatedEvent, element));
        }
    }
}
