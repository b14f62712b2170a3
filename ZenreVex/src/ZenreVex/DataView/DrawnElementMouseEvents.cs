using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Raises MouseHoverDrawnElement on an IDrawnElementsHitTester element once the pointer has
    /// stayed on one of its drawn cells for the system hover time.
    /// </summary>
    public static class DrawnElementMouseEvents
    {
        public static readonly RoutedEvent MouseHoverDrawnElementEvent =
            EventManager.RegisterRoutedEvent("MouseHoverDrawnElement", RoutingStrategy.Direct, typeof(EventHandler<DrawnElementEventArgs>), typeof(DrawnElementMouseEvents));

        public static readonly DependencyProperty EnabledProperty =
            DependencyProperty.RegisterAttached("Enabled", typeof(bool), typeof(DrawnElementMouseEvents), new PropertyMetadata(false, OnEnabledChanged));

        private static readonly DependencyProperty HoverProperty =
            DependencyProperty.RegisterAttached("Hover", typeof(HoverState), typeof(DrawnElementMouseEvents));

        public static void SetEnabled(UIElement element, bool value) => element.SetValue(EnabledProperty, value);

        public static void AddMouseHoverDrawnElementHandler(UIElement element, EventHandler<DrawnElementEventArgs> handler) =>
            element.AddHandler(MouseHoverDrawnElementEvent, handler);

        private static void OnEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is UIElement element))
                return;
            element.MouseMove -= OnMouseMove;
            element.MouseLeave -= OnMouseLeave;
            Stop(element);
            if ((bool)e.NewValue)
            {
                element.MouseMove += OnMouseMove;
                element.MouseLeave += OnMouseLeave;
            }
        }

        private static void OnMouseMove(object sender, MouseEventArgs e)
        {
            var element = (UIElement)sender;
            var drawnElement = (element as IDrawnElementsHitTester)?.GetHitedDrawnElement(e.GetPosition(element));
            var hover = (HoverState)element.GetValue(HoverProperty);
            if (hover != null && Equals(hover.DrawnElement, drawnElement))
                return;

            Stop(element);
            if (drawnElement == null)
                return;

            hover = new HoverState { DrawnElement = drawnElement, Timer = new DispatcherTimer { Interval = SystemParameters.MouseHoverTime } };
            hover.Timer.Tick += (s, _) =>
            {
                hover.Timer.Stop();
                element.RaiseEvent(new DrawnElementEventArgs(MouseHoverDrawnElementEvent, element, hover.DrawnElement));
            };
            element.SetValue(HoverProperty, hover);
            hover.Timer.Start();
        }

        private static void OnMouseLeave(object sender, MouseEventArgs e) => Stop((UIElement)sender);

        private static void Stop(UIElement element)
        {
            ((HoverState)element.GetValue(HoverProperty))?.Timer.Stop();
            element.ClearValue(HoverProperty);
        }

        private class HoverState
        {
            public object DrawnElement;
            public DispatcherTimer Timer;
        }
    }
}
